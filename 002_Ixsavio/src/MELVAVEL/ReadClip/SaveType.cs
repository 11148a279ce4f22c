/*
 * Names two save kinds, with IMAGE numbered 0 and CLIP 1.
 */
namespace MELVAVEL.ReadClip
{
    public enum SaveType
    {
        IMAGE,
        CLIP
    };
}
