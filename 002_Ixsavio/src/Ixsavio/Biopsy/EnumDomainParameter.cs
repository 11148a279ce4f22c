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
}
