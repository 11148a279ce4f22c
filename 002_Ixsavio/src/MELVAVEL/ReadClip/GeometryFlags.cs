namespace MELVAVEL.ReadClip
{
    /// <summary>
    /// flags passed in create_geometry().
    /// </summary>
    [System.Flags]
    public enum GeometryFlags
    {
        // Selects Smart Chessboad.  Otherwise its Geometric Sequential
        FLAGS_LUT_CHESSBOARD = 0x001,
        /// <summary>
        /// Bit 0x002 is not defined here, so values are not contiguous powers of two.
        /// </summary>
        FLAGS_LUT_INTERPOLATION_NONE = 0x004,
        FLAGS_LUT_SIMUL_DUAL_BEAM = 0x008,
        FLAGS_LUT_SIMUL_DUAL_TX_BEAM = 0x10,
        FLAGS_LUT_DUAL_RX_BEAM = 0x020,
        /// <summary>
        /// produce left crossbeam geometry
        /// </summary>
        FLAGS_LUT_CROSSBEAM_LEFT = 0x40,
        /// <summary>
        /// produce right crossbeam geometry
        /// </summary>
        FLAGS_LUT_CROSSBEAM_RIGHT = 0x80,
        /// <summary>
        /// produce hardware mapped crossbeam geometry
        /// </summary>
        FLAGS_LUT_CROSSBEAM_HARD = 0x100,
        /// <summary>
        /// produce center crossbeam geometry
        /// </summary>
        FLAGS_LUT_CROSSBEAM_CENTER = 0x200,
        /// <summary>
        /// produce crossbeam3 geometry
        /// </summary>
        FLAGS_LUT_CROSSBEAM_III = 0x400,
        /// <summary>
        /// produce crossbeam geometry by truncation
        /// </summary>
        FLAGS_LUT_CROSSBEAM_TRUNCATE = 0x0800,
        /// <summary>
        /// Flags combine with bitwise OR; test membership with a mask, because several crossbeam
        /// bits may be set together.
        /// </summary>
        FLAGS_LUT_BDUAL = 0x1000
    };
}
