/*
 * Numbers four modes explicitly, from B as 0 to M as 3.
 */
namespace MELVAVEL.ReadClip
{
    public enum USModeEnum
    {
        B = 0,
        CFM = 1,
	    PW = 2,
	    M = 3
    }
}
