namespace Ixsavio.Biopsy
{
    /// <summary>
    /// HUMAN is 1 and VETO is 2 here, while EnumDomain uses 0 and 1; the two cannot be cast into
    /// each other directly.
    /// </summary>
    public enum enumE610AGuide
    {
        HUMAN = 1, 
        VETO = 2
    }

    /// <summary>
    /// ALL is 2 as its own value, not a combination of VETO and HUMAN.
    /// </summary>
    public enum EnumDomain
    { 
        VETO = 0,
        HUMAN = 1,
        ALL = 2 
    }

    /// <summary>
    /// Guide IDs are compared with ConfigurationClass.CurrentProbeCode, the byte-swapped hard
    /// code: 0x1100 (C360A) gives 0x11.
    /// </summary>
    public enum eBIOPSYCODE
    {
        C360A = 0x11
    }

    public enum enumTransducer
    {
        CONVEXE_HD_E610A = 0x13
    }
}
