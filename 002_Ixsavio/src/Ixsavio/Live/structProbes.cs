/*
 * Holds a probe's settings and reads and writes them as a text structure whose root element is
 * "probe". The settings cover geometry, the B-mode, PW and CFM acquisition arrays, and the MI_TI
 * coefficient tables. TextSerialize packs the flat public arrays into small nested helper objects
 * (bpf_coef, freq_bpf_coef, log_shape, DepthAutoSelect, MITIS), and TextDeserialize unpacks them
 * back into the same arrays. Deserialize(ushort) finds the file for a probe id, loads it, then
 * runs InitGeometry. Pitch, AngleGeo and YZero, and RadiusGeo on a linear probe, stay zero until
 * InitGeometry has run. ExtractProbeName reads only the name from the first lines of that same
 * file.
 */
using System;
using Melvavel.Serialization;

namespace Ixsavio.Live
{
  /// <summary>
  /// Must be built with the int constructor before TextDeserialize is used, because loading the
  /// depth table writes into aiDepth and abytAutoSelect in place instead of allocating them.
  /// </summary>
  public struct structProbes : ITextSerialize
  {
    // Version 2
    // ajout structure MI_TI: message dans le menu texte

    // Version 3
    // ajout paramètre Radius Offset, ne modifie pas Radius définit dans la définition des sondes.

    private class bpf_coef : ITextSerialize
    {
      /// <summary>
      /// Band-pass limits for one frequency, kept as given; null for the PW and CFM tables, which
      /// have no limits.
      /// </summary>
      int[] bpfs;
      /// <summary>
      /// Coefficients split into rows of exactly 12 values; each row is stored under its own key
      /// when serialized.
      /// </summary>
      int[][] coefs;
      public bpf_coef()
      {
      }

      /// <summary>
      /// Cuts the flat coefficient array into rows of 12. For the B-mode size of 168 values this
      /// gives 14 rows; integer division drops any tail shorter than 12, so 30 values give 2 rows
      /// and the last 6 are ignored.
      /// </summary>
      public bpf_coef(int[] _bpf, int[] _coef)
      {
        bpfs = _bpf;
        coefs = new int[_coef.Length / 12][];
        for (int i = 0; i < coefs.Length; i++)
        {
          int[] coefLine = new int[12];
          // Start of row i in the flat array; row 3 starts at offset 36.
          int j = i * coefLine.Length;
          for (int k = 0; k < coefLine.Length; k++)
            coefLine[k] = _coef[j + k];
          coefs[i] = coefLine;
        }
      }

      /// <summary>
      /// Hands back the stored array reference itself, so a caller changing the result changes this
      /// object's limits.
      /// </summary>
      public void GetBpf(ref int[] _bpf)
      {
        _bpf = bpfs;
      }

      /// <summary>
      /// Inverse of the constructor: allocates rows*12 values and copies row i into offsets i*12 to
      /// i*12+11, so 14 rows give back a 168-value array.
      /// </summary>
      public void GetCoeff(ref int[] _coef)
      {
        _coef = new int[coefs.Length * 12];
        for (int i = 0; i < coefs.Length; i++)
        {
          int[] coefLine = coefs[i];
          int j = i * coefLine.Length;
          for (int k = 0; k < coefLine.Length; k++)
            _coef[j + k] = coefLine[k];
        }
      }

      #region ITextSerialize Members

      /// <summary>
      /// A null limits array writes no "bpfs" key at all, and the coefficient rows are written as
      /// "coefs0", "coefs1" and so on.
      /// </summary>
      public void TextSerialize(ISerializer serializer)
      {
        if (bpfs != null)
          serializer.AddIntegerList("bpfs", bpfs);
        for (int i = 0; i < coefs.Length; i++)
          serializer.AddIntegerList("coefs" + i, coefs[i]);
      }

      /// <summary>
      /// A missing "bpfs" key leaves bpfs as whatever GetIntegerList returns for an absent key.
      /// </summary>
      public void TextDeserialize(Element element, object context)
      {
        bpfs = element.GetIntegerList("bpfs");
        int numberOfLines = 0;
        // Counts consecutive "coefsN" keys until a lookup returns null. A gap in the numbering
        // ends the count there, so rows after the gap are not loaded.
        int[] coefLine = element.GetIntegerList("coefs" + numberOfLines);
        while (coefLine != null)
        {
          numberOfLines++;
          coefLine = element.GetIntegerList("coefs" + numberOfLines);
        }
        coefs = new int[numberOfLines][];
        // Second pass re-reads each counted row now that the row array can be sized.
        for (int i = 0; i < coefs.Length; i++)
          coefs[i] = element.GetIntegerList("coefs" + i);
      }

      #endregion
    }

    /// <summary>
    /// One bpf_coef per frequency. B-mode passes limits and coefficients; PW and CFM pass only
    /// coefficients.
    /// </summary>
    class freq_bpf_coef : ITextSerialize
    {
      bpf_coef[] bpf_coefs;

      public freq_bpf_coef()
      {
      }

      public freq_bpf_coef(int[][] _bpf, int[][] _coef)
      {
        // The number of frequencies comes from the coefficient array, so a non-null limits array
        // must have at least that many rows.
        bpf_coefs = new bpf_coef[_coef.Length];
        if (_bpf != null)
        {
          for (int i = 0; i < bpf_coefs.Length; i++)
            bpf_coefs[i] = new bpf_coef(_bpf[i], _coef[i]);
        }
        else
        {
          for (int i = 0; i < bpf_coefs.Length; i++)
            bpf_coefs[i] = new bpf_coef(null, _coef[i]);
        }
      }

      /// <summary>
      /// Rebuilds both jagged arrays with one row per stored frequency and replaces whatever arrays
      /// the caller passed in.
      /// </summary>
      public void Get(ref int[][] _bpf, ref int[][] _coef)
      {
        _bpf = new int[bpf_coefs.Length][];
        _coef = new int[bpf_coefs.Length][];
        for (int i = 0; i < bpf_coefs.Length; i++)
        {
          bpf_coefs[i].GetBpf(ref _bpf[i]);
          bpf_coefs[i].GetCoeff(ref _coef[i]);
        }
      }

      /// <summary>
      /// Coefficient-only variant used for the PW and CFM tables, where limits were never stored.
      /// </summary>
      public void Get(ref int[][] _coef)
      {
        _coef = new int[bpf_coefs.Length][];
        for (int i = 0; i < bpf_coefs.Length; i++)
          bpf_coefs[i].GetCoeff(ref _coef[i]);
      }

      #region ITextSerialize Members

      /// <summary>
      /// The frequency entries are written as a structure list named "ranges", one element per
      /// frequency.
      /// </summary>
      public void TextSerialize(ISerializer serializer)
      {
        serializer.AddStructureList("ranges", bpf_coefs);
      }

      public void TextDeserialize(Element element, object context)
      {
        Element root = element["ranges"];
        bpf_coefs = (bpf_coef[])element.GetStructureList("ranges", typeof(bpf_coef));
      }

      #endregion
    }

    /// <summary>
    /// One log shape: a label plus its parameter values, taken from row index of the label array
    /// and the two-dimensional parameter table.
    /// </summary>
    class log_shape : ITextSerialize
    {
      public string label;
      public float[] parameters;

      public log_shape()
      { }

      /// <summary>
      /// Copies exactly 5 parameters, matching the second dimension of afltRxLogParameters.
      /// </summary>
      public log_shape(string[] _label, float[,] _params, int index)
      {
        label = _label[index];
        parameters = new float[5];
        for (int i = 0; i < parameters.Length; i++)
          parameters[i] = _params[index, i];
      }

      /// <summary>
      /// Writes back as many values as parameters holds into row index, so the target table's
      /// second dimension must be at least that long.
      /// </summary>
      public void Get(string[] _label, float[,] _params, int index)
      {
        _label[index] = label;
        for (int i = 0; i < parameters.Length; i++)
          _params[index, i] = parameters[i];
      }

      #region ITextSerialize Members

      public void TextSerialize(ISerializer serializer)
      {
        serializer.AddString("label", label);
        serializer.AddFloatList("params", parameters);
      }

      public void TextDeserialize(Element element, object context)
      {
        // A missing label loads as "?".
        label = element.GetString("label", "?");
        parameters = element.GetFloatList("params");
      }

      #endregion
    }

    /// <summary>
    /// One depth step paired with the frequency index and focus index that are auto-selected for
    /// it.
    /// </summary>
    class DepthAutoSelect : ITextSerialize
    {
      public int iDepth;
      public int indexFreq;
      public int indexFocus;

      public DepthAutoSelect()
      {
        iDepth = 0;
        indexFreq = 0;
        indexFocus = 0;
      }

      public DepthAutoSelect(int _Depth, int _indexFreq, int _indexFocus)
      {
        iDepth = _Depth;
        indexFreq = _indexFreq;
        indexFocus = _indexFocus;
      }

      #region ITextSerialize Members

      public void TextSerialize(ISerializer serializer)
      {
        serializer.AddInteger("Depth", iDepth);
        serializer.AddInteger("IndexFreq", indexFreq);
        serializer.AddInteger("IndexFocus", indexFocus);
      }

      public void TextDeserialize(Element element, object context)
      {
        iDepth = element.GetInteger("Depth");
        indexFreq = element.GetInteger("IndexFreq");
        indexFocus = element.GetInteger("IndexFocus");
      }

      #endregion
    }

    #region champs

    /// <summary>
    /// Sizes the B-mode band-pass tables: (1 + 1) * 7 = 14 limit values per frequency and 14 * 12 =
    /// 168 coefficients.
    /// </summary>
    private const int BLACK_LINE = 1;

    public string strProbeName;

    //Geometry
    public bool bLinear;
    public float fltAngle;
    public float fltRadius;
    public float fltRadiusOffset;
    public float fltKerf;
    public float fltPiezoPitch;
    public int iSpeedOfSound;
    public int iSeqRxDelay;

    public float fltLensThickness;
    public int iSteeringFix;

    /// <summary>
    /// Optional; stays null unless the file has a "Smoothing2DLevels" key, and is written only when
    /// non-null.
    /// </summary>
    public int[] aiSmoothing2DLevels;

    public int[] aiDepth;         //depth
    /// <summary>
    /// Row i holds the auto-selected frequency index (column 0) and focus index (column 1) for
    /// aiDepth[i].
    /// </summary>
    public byte[,] abytAutoSelect;  //[6,2] indice dans les 2 tableaux focus et freq pour la gestion des mesures

    public int iMinFocus;
    public int[] aiFocus;         //focale 

    public int[] aiTgcLimit;

    public float fltRxKamax;
    public float fltRxKamin;
    public int iRxAptLimit;
    public float fltTxKa;
    public float fltHighestBPF;
    public float fltLowestBPF;

    public string[] astrFrequency;      //strFrequency 3freqs descriptions "!3.5 MHz"
    public float[] afltFrequency;       //les frequences

    //high frequency probe
    public byte[] abytHighFrequency;  //channel remapping for typeprobe=2

    // note: these two arrays are BPF params concatenated (BPF, LOWFreq, HIGHFreq and COEFF[12])
    public int[][] aiBPFLimit;          //aux limites BPF (Band Pass Filter)
    /// <summary>
    /// Per frequency, 168 values that bpf_coef cuts into rows of 12.
    /// </summary>
    public int[][] aiBPFCoef;           //aux coeffs BPF 

    // Tga parameters
    public int[] aiRxTgcaStart;   //tga value kots :tgc.gain0  [3]
    public int[] aiRxTgcaEnd;     //tga value kost :tgc.gain1  [3]
    public int[] aiRxTgcaInc;     //tga value kost :tgc.deltaT [3]

    public string[] astrRxLogShape;     //[8]LOG (shape) label associated
    public float[,] afltRxLogParameters;  //[8][5] 

    public string[] astrTxVoltage;      //[4]
    public int[] aiTxVoltage;           //[4]

    public string[] astrFrameAverage;   //[4]
    public int[] aiFrameAverage;        //[4]

    public int iMinVoltage;
    public int iMaxVoltage;

    public float fltPwdRxKamax;
    public float fltPwdRxKamin;
    public int iPwdRxAptLimit;
    public float fltPwdTxKa;

    public string[] astrPwdFrequency;   //3freqs descriptions "pw_H" "pw_M" "pw_L"
    public float[] afltPwdDemodFreq;    //les frequences
    //high frequency probe
    public byte[] abytPwdHighFrequency;
    public int[] aiPwdDemodFreq;
    public float[] afltPwdFilterFreq;   //pw_filter_frq[PW_MAX_FREQ] ; T_In_filter
    /// <summary>
    /// Per frequency, one row of 12; stored through freq_bpf_coef without limits.
    /// </summary>
    public int[][] aiPwdBPFCoef;  //12 coef par freq

    public int[] aiPwdRxTgcaStart;      //tga value kots :PW_TGCaStart0 [3] 
    public int[] aiPwdRxTgcaEnd;        //tga value kost :PW_TGCaEnd1   [3]
    public int[] aiPwdRxTgcaInc;        //tga value kost :PW_TGCaIncT   [3] 
    public int[] aiPwdPowerMax;

    public string strPwdLogShape;       //PW_logshape
    public float[] afltPwdLogParameters;  // PW_params logshape params

    public string[] astrPwdTxVoltage;   //pw_volt_str[PW_MAX_POWER]
    public int[] aiPwdTxVoltage;        //pw_volt_value[PW_MAX_POWER]


    public int[] aiPwdPRF;      //pw_prf[PW_MAX_PRF]
    public int[] aiPwdGateSize; //pw_gatesize[]
    public int iPwdMinVoltage;
    public int iPwdMaxVoltage;

    public float fltCfmRxKamax;
    public float fltCfmRxKamin;
    public int iCfmRxAptLimit;
    public float fltCfmTxKa;
    public string[] astrCfmFrequency;    //3freqs descriptions "pw_H" "pw_M" "pw_L"
    public float[] afltCfmDemodFreq;    //les frequences
    //high frequency probe
    public byte[] abytCfmHighFrequency;
    public int[] aiCfmDemodFreq;
    public float[] afltCfmFilterFreq;  //pw_filter_frq[PW_MAX_FREQ] ; T_In_filter
    /// <summary>
    /// Per frequency, one row of 12; stored like the PW coefficients.
    /// </summary>
    public int[][] aiCfmBPFCoef; //12 coef par freq

    public int[] aiCfmRxTgcaStart;    //tga value kots :PW_TGCaStart0 [3] 
    public int[] aiCfmRxTgcaEnd;      //tga value kost :PW_TGCaEnd1   [3]
    public int[] aiCfmRxTgcaInc;      //tga value kost :PW_TGCaIncT   [3] 
    public int[] aiCfmPowerMax;

    public string[] astrCfmTxVoltage;  //pw_volt_str[PW_MAX_POWER]
    public int[] aiCfmTxVoltage;      //pw_volt_value[PW_MAX_POWER]

    public int[] aiCfmPRF;        //pw_prf[PW_MAX_PRF]
    public int iCfmMinVoltage;
    public int iCfmMaxVoltage;

    //MI TI Coefficients
    public MITICoef[][] BMITIS;
    public MITICoef[][] PWMITIS;
    public MITICoef[][] CFMMITIS;
    public MITICoef[][] MMITIS;
    #endregion

    #region constructor
    /// <summary>
    /// A struct constructor has to assign every field, which is why the private geometry fields are
    /// also set at the end. The default speed of sound is 1540 and the lens thickness is 1.
    /// </summary>
    public structProbes(int iSizeDepth)
    {
      strProbeName = " ";
      bLinear = false;
      fltAngle = 0;
      fltRadius = 0;
      fltRadiusOffset = 0;
      fltKerf = 0;
      fltPiezoPitch = 0;
      iSpeedOfSound = 1540;
      iSeqRxDelay = 0;
      fltLensThickness = 1;
      iSteeringFix = 11;
      aiDepth = new int[6];
      abytAutoSelect = new byte[6, 2];
      iMinFocus = 0;
      aiFocus = new int[5];
      aiTgcLimit = new int[3];
      fltRxKamax = 0;
      fltRxKamin = 0;
      iRxAptLimit = 0;
      fltTxKa = 0;
      fltHighestBPF = 0;
      fltLowestBPF = 0;

      astrFrequency = new string[3] { "", "", "" };
      afltFrequency = new float[3];
      abytHighFrequency = new byte[3];
      aiBPFLimit = new int[3][];
      // Each of the 3 frequencies gets 14 limit values.
      for (int i = 0; i < 3; i++)
        aiBPFLimit[i] = new int[(BLACK_LINE + 1) * 7];   //x 7 pour Black OFF et ON
      aiBPFCoef = new int[3][];
      // Each of the 3 frequencies gets 168 coefficients, the size bpf_coef expects to cut into 14
      // rows of 12.
      for (int i = 0; i < 3; i++)
        aiBPFCoef[i] = new int[(BLACK_LINE + 1) * 7 * 12];//12 coef, x7 => Black OFF + ON

      aiRxTgcaStart = new int[3];
      aiRxTgcaEnd = new int[3];
      aiRxTgcaInc = new int[3];

      astrRxLogShape = new string[8];
      afltRxLogParameters = new float[8, 5];
      astrTxVoltage = new string[4];
      aiTxVoltage = new int[4];

      astrFrameAverage = new string[4];
      aiFrameAverage = new int[4];

      iMinVoltage = 0;
      iMaxVoltage = 0;

      fltPwdRxKamax = 0;
      fltPwdRxKamin = 0;
      iPwdRxAptLimit = 0;
      fltPwdTxKa = 0;

      astrPwdFrequency = new string[3];
      afltPwdDemodFreq = new float[3];
      abytPwdHighFrequency = new byte[3];
      aiPwdDemodFreq = new int[3];
      afltPwdFilterFreq = new float[3];
      aiPwdBPFCoef = new int[3][];
      for (int i = 0; i < 3; i++)
        aiPwdBPFCoef[i] = new int[12];

      strPwdLogShape = "";
      afltPwdLogParameters = new float[5];

      aiPwdRxTgcaStart = new int[3];
      aiPwdRxTgcaEnd = new int[3];
      aiPwdRxTgcaInc = new int[3];

      aiPwdPowerMax = new int[3];
      astrPwdTxVoltage = new string[4];
      aiPwdTxVoltage = new int[4];
      aiPwdPRF = new int[6];
      aiPwdGateSize = new int[6];

      iPwdMinVoltage = 0;
      iPwdMaxVoltage = 0;
      fltCfmRxKamax = 0;
      fltCfmRxKamin = 0;
      iCfmRxAptLimit = 0;
      fltCfmTxKa = 0;
      astrCfmFrequency = new string[3];
      afltCfmDemodFreq = new float[3];
      abytCfmHighFrequency = new byte[3];
      aiCfmDemodFreq = new int[3];
      afltCfmFilterFreq = new float[3];
      aiCfmBPFCoef = new int[3][];
      for (int i = 0; i < 3; i++)
        aiCfmBPFCoef[i] = new int[12];

      aiCfmRxTgcaStart = new int[3];
      aiCfmRxTgcaEnd = new int[3];
      aiCfmRxTgcaInc = new int[3];
      aiCfmPowerMax = new int[3];
      astrCfmTxVoltage = new string[4];
      aiCfmTxVoltage = new int[4];
      aiCfmPRF = new int[6];

      iCfmMinVoltage = 0;
      iCfmMaxVoltage = 0;

      // The B, PW and CFM tables keep the default element value of MITICoef, while the M table
      // below is filled with explicit all-zero coefficients.
      BMITIS = new MITICoef[3][];
      for (uint i = 0; i < 3; i++)
        BMITIS[i] = new MITICoef[5];

      PWMITIS = new MITICoef[3][];
      for (uint i = 0; i < 3; i++)
        PWMITIS[i] = new MITICoef[5];

      CFMMITIS = new MITICoef[3][];
      for (uint i = 0; i < 3; i++)
        CFMMITIS[i] = new MITICoef[5];

      MMITIS = new MITICoef[3][];
      for (uint i = 0; i < 3; i++)
      {
        // Filled with all-zero coefficients, so MMITISExist reports false until real values are
        // loaded.
        MMITIS[i] = new MITICoef[5];
        for (uint j = 0; j < 5; j++)
          MMITIS[i][j] = new MITICoef(0, 0, 0, 0);
      }

      fltPitch = 0;
      fltAngleGeo = 0;
      fltYZero = 0;

      // Null here means "not present"; TextSerialize then omits the key.
      aiSmoothing2DLevels = null;
    }
    #endregion

    #region proprietes (properties)

    public float Pitch
    {
      get { return fltPitch; }
    }

    public float AngleGeo
    {
      get { return fltAngleGeo; }
    } //angle of the scanning

    /// <summary>
    /// A linear probe reports its width as radius; a convex probe reports fltRadius as loaded from
    /// the file.
    /// </summary>
    public float RadiusGeo
    {
      get
      {
        if (bLinear)
          return WidthGeo;
        return fltRadius;
      }
    }//radius of the curvature of the probe

    /// <summary>
    /// 126 pitches across the array. With fltPiezoPitch 0.3, InitGeometry sets Pitch to 300, so the
    /// width is 37800. This is zero before InitGeometry.
    /// </summary>
    public float WidthGeo
    {
      get
      {
        return Pitch * 126;
      }
    } //bulk radius if linear probe

    /// <summary>
    /// The geometric radius plus the stored offset; the offset never changes fltRadius itself.
    /// </summary>
    public float RadiusImage
    {
      get
      {
        float fltOffset = fltRadiusOffset;
        return RadiusGeo + fltOffset;
      }
    }

    private float fltPitch;
    private float fltAngleGeo;
    private float fltYZero;

    public float YZero
    {
      get { return fltYZero; }
    } //Y offset of the scanning

    /// <summary>
    /// Lens thickness scaled by speed of sound over 1000; with the defaults 1 and 1540 this is
    /// 1.54.
    /// </summary>
    public float VirtualLensThickness
    {
      get { return fltLensThickness * iSpeedOfSound / 1000.0f; }
    }
    #endregion

    #region methodes
    /// <summary>
    /// Must run after bLinear, fltAngle, fltRadius and fltPiezoPitch are set, since it derives the
    /// private fields behind Pitch, AngleGeo and YZero from them. Calling it again recomputes them
    /// from the current values.
    /// </summary>
    public void InitGeometry()
    {
      if (bLinear)
      {
        // A linear probe has no scan angle or Y offset; its pitch is the piezo pitch multiplied by
        // 1000.
        fltPitch = fltPiezoPitch * 1000.0f;
        fltAngleGeo = 0;
        fltYZero = 0;
      }
      else
      {
        // For a convex probe, the total angle in degrees is turned into radians and divided by 127
        // steps. For example, 60 degrees gives 1.0472 / 127 = 0.008246 rad.
        fltPitch = (float)(fltAngle * (float)(Math.PI / 180.0f)) / (256.0f / 2.0f - 1);
        // 126 steps of pitch; 60 degrees gives about 1.0390 rad.
        fltAngleGeo = fltPitch * 126;
        // Sagitta of the arc: with radius 50 and the 60 degree example, 50 * (1 - cos(0.5195)) is
        // about 50 * 0.1319, or 6.6.
        fltYZero = fltRadius * (1.0f - (float)(Math.Cos(fltAngleGeo / 2.0f)));
      }
    }

    /// <summary>
    /// Checks only the first coefficient of the first row, and all four of its values must be
    /// nonzero. The constructor's all-zero table therefore yields false.
    /// </summary>
    public bool MMITISExist()
    {
      if ((MMITIS.Length > 0) && (MMITIS[0][0].K1MI != 0 && MMITIS[0][0].K2MI != 0 && MMITIS[0][0].K3TI != 0 && MMITIS[0][0].K4TI != 0))
        return true;
      return false;
    }
    #endregion

    #region ITextSerialize Members

    public void TextSerialize(ISerializer serializer)
    {
      serializer.BeautifyIntegralList = false;
      // Deserialize reads this number to decide whether M_MI_TI (2 and up) and RadiusOffset (3 and
      // up) are present.
      serializer.AddInteger("Version", 4);
      // Version and Name are written first so that ExtractProbeName can find the name within the
      // first four lines of the file.
      serializer.AddString("Name", strProbeName);
      serializer.AddFloat("Angle", fltAngle);
      serializer.AddFloat("Radius", fltRadius);
      serializer.AddFloat("RadiusOffset", fltRadiusOffset);
      serializer.AddFloat("Kerf", fltKerf);
      serializer.AddFloat("Piezopitch", fltPiezoPitch);
      serializer.AddInteger("Sound_velocity", iSpeedOfSound);
      serializer.AddFloat("LensThickness", fltLensThickness);
      serializer.AddInteger("SteeringFix", iSteeringFix);

      if (aiSmoothing2DLevels != null)
        serializer.AddIntegerList("Smoothing2DLevels", aiSmoothing2DLevels);

      serializer.AddInteger("Seq_rxdelay", iSeqRxDelay);

      // One entry per depth; abytAutoSelect needs at least as many rows as aiDepth, which is 6
      // after the constructor.
      DepthAutoSelect[] dAS = new DepthAutoSelect[aiDepth.Length];
      for (int i = 0; i < dAS.Length; i++)
        dAS[i] = new DepthAutoSelect(aiDepth[i], abytAutoSelect[i, 0], abytAutoSelect[i, 1]);
      serializer.AddStructureList("Depths_AutoSelect", dAS);

      serializer.AddIntegerList("Focus", aiFocus);
      serializer.AddIntegerList("Tgc_limits", aiTgcLimit);

      serializer.AddInteger("Min_focus", iMinFocus);
      serializer.AddFloat("Rxkamax", fltRxKamax);
      serializer.AddFloat("Rxkamin", fltRxKamin);
      serializer.AddInteger("Rxaptlimit", iRxAptLimit);
      serializer.AddFloat("Txka", fltTxKa);
      serializer.AddFloat("High_bpf", fltHighestBPF);
      serializer.AddFloat("Low_bpf", fltLowestBPF);
      serializer.AddStringList("Frequencies_Labels", astrFrequency);
      serializer.AddFloatList("Frequencies", afltFrequency);

      serializer.AddByteList("High_freqs", abytHighFrequency);
      serializer.AddIntegerList("Tgcana_start", aiRxTgcaStart);
      serializer.AddIntegerList("Tgcana_end", aiRxTgcaEnd);
      serializer.AddIntegerList("Tgcana_inc", aiRxTgcaInc);

      // Limits and coefficients are written together per frequency under "ranges" rather than as
      // two flat arrays.
      freq_bpf_coef bpfcoeff = new freq_bpf_coef(aiBPFLimit, aiBPFCoef);
      serializer.AddStructure("B_freq_params", bpfcoeff);

      // One log_shape per label row; each takes 5 parameters from the matching row of the table.
      log_shape[] logshapes = new log_shape[astrRxLogShape.Length];
      for (int i = 0; i < logshapes.Length; i++)
        logshapes[i] = new log_shape(astrRxLogShape, afltRxLogParameters, i);
      serializer.AddStructureList("log_shapes", logshapes);

      serializer.AddStringList("Power_labels", astrTxVoltage);
      serializer.AddIntegerList("Powers_values", aiTxVoltage);

      serializer.AddStringList("Frame_avg_labels", astrFrameAverage);
      serializer.AddIntegerList("Frame_avgs", aiFrameAverage);
      serializer.AddInteger("Max_voltage", iMaxVoltage);
      serializer.AddInteger("Min_voltage", iMinVoltage);

      // pulse wave parameters
      serializer.AddFloat("PW_rxkamax", fltPwdRxKamax);
      serializer.AddFloat("PW_rxkamin", fltPwdRxKamin);
      serializer.AddInteger("PW_rxaptlimit", iPwdRxAptLimit);
      serializer.AddFloat("PW_txka", fltPwdTxKa);

      serializer.AddStringList("PW_freqlabels", astrPwdFrequency);
      serializer.AddFloatList("PW_frequencies", afltPwdDemodFreq);
      serializer.AddFloatList("PW_freqfilters", afltPwdFilterFreq);
      serializer.AddIntegerList("PW_demod", aiPwdDemodFreq);
      serializer.AddByteList("PW_high_freqs", abytPwdHighFrequency);

      serializer.AddIntegerList("PW_tgcana_start", aiPwdRxTgcaStart);
      serializer.AddIntegerList("PW_tgcana_end", aiPwdRxTgcaEnd);
      serializer.AddIntegerList("PW_tgcana_inc", aiPwdRxTgcaInc);
      serializer.AddIntegerList("PW_Power_Max", aiPwdPowerMax);

      serializer.AddStringList("PW_power_labels", astrPwdTxVoltage);
      serializer.AddIntegerList("PW_powers", aiPwdTxVoltage);
      // PW coefficients go out without limits, so their ranges carry no "bpfs" key.
      bpfcoeff = new freq_bpf_coef(null, aiPwdBPFCoef);
      serializer.AddStructure("PW_freq_params", bpfcoeff);
      serializer.AddString("PW_LOG_Label", strPwdLogShape);
      serializer.AddFloatList("PW_LOG_Values", afltPwdLogParameters);
      serializer.AddIntegerList("PW_prf", aiPwdPRF);
      serializer.AddIntegerList("PW_gatesize", aiPwdGateSize);
      serializer.AddInteger("PW_minvoltage", iPwdMinVoltage);
      serializer.AddInteger("PW_maxvoltage", iPwdMaxVoltage);

      // color velocity imaging parameters
      serializer.AddFloat("CFM_rxkamax", fltCfmRxKamax);
      serializer.AddFloat("CFM_rxkamin", fltCfmRxKamin);
      serializer.AddInteger("CFM_rxaptlimit", iCfmRxAptLimit);
      serializer.AddFloat("CFM_txka", fltCfmTxKa);

      serializer.AddStringList("CFM_freqlabels", astrCfmFrequency);
      serializer.AddFloatList("CFM_frequencies", afltCfmDemodFreq);
      serializer.AddFloatList("CFM_freqfilters", afltCfmFilterFreq);
      serializer.AddIntegerList("CFM_demod", aiCfmDemodFreq);
      serializer.AddByteList("CFM_high_freqs", abytCfmHighFrequency);

      serializer.AddIntegerList("CFM_tgcana_start", aiCfmRxTgcaStart);
      serializer.AddIntegerList("CFM_tgcana_end", aiCfmRxTgcaEnd);
      serializer.AddIntegerList("CFM_tgcana_inc", aiCfmRxTgcaInc);
      serializer.AddIntegerList("CFM_power_Max", aiCfmPowerMax);

      serializer.AddStringList("CFM_power_labels", astrCfmTxVoltage);
      serializer.AddIntegerList("CFM_powers", aiCfmTxVoltage);
      bpfcoeff = new freq_bpf_coef(null, aiCfmBPFCoef);
      serializer.AddStructure("CFM_freq_params", bpfcoeff);
      serializer.AddIntegerList("CFM_prf", aiCfmPRF);
      serializer.AddInteger("CFM_minvoltage", iCfmMinVoltage);
      serializer.AddInteger("CFM_maxvoltage", iCfmMaxVoltage);

      // Each coefficient table is wrapped in a MITIS object so it can be written as a nested
      // structure.
      MITIS tmimi = new MITIS(BMITIS);
      serializer.AddStructure("B_MI_TI", tmimi);
      tmimi = new MITIS(PWMITIS);
      serializer.AddStructure("PW_MI_TI", tmimi);
      tmimi = new MITIS(CFMMITIS);
      serializer.AddStructure("CFM_MI_TI", tmimi);
      tmimi = new MITIS(MMITIS);
      serializer.AddStructure("M_MI_TI", tmimi);
    }

    public void TextDeserialize(Element element, object context)
    {
      // Drives the optional blocks near the end of this method.
      int version = element.GetInteger("Version");
      strProbeName = element.GetString("Name");
      fltAngle = element.GetFloat("Angle");
      fltRadius = element.GetFloat("Radius");
      fltKerf = element.GetFloat("Kerf");
      fltPiezoPitch = element.GetFloat("Piezopitch");
      // The linear flag is not stored in the file; a zero angle marks a linear probe.
      bLinear = (fltAngle == 0);
      iSpeedOfSound = element.GetInteger("Sound_velocity");
      // Falls back to a lens thickness of 1 when the key is absent.
      fltLensThickness = element.GetFloat("LensThickness", 1);
      // A file written before SteeringFix was stored loads it as 0.
      iSteeringFix = element.GetInteger("SteeringFix");
      aiSmoothing2DLevels = element.GetIntegerList("Smoothing2DLevels");

      iSeqRxDelay = element.GetInteger("Seq_rxdelay");

      // Writes into the existing arrays, so a file with more depth entries than aiDepth holds (6
      // after the constructor) fails with an index error. Fewer entries leave the remaining depths
      // unchanged.
      DepthAutoSelect[] dAS = (DepthAutoSelect[])element.GetStructureList("Depths_AutoSelect", typeof(DepthAutoSelect));
      for (int i = 0; i < dAS.Length; i++)
      {
        aiDepth[i] = dAS[i].iDepth;
        // Indices are narrowed to byte, so values above 255 wrap around.
        abytAutoSelect[i, 0] = (byte)dAS[i].indexFreq;
        abytAutoSelect[i, 1] = (byte)dAS[i].indexFocus;
      }

      iMinFocus = element.GetInteger("Min_focus");
      aiFocus = element.GetIntegerList("Focus");
      aiTgcLimit = element.GetIntegerList("Tgc_limits");
      fltRxKamax = element.GetFloat("Rxkamax");
      fltRxKamin = element.GetFloat("Rxkamin");
      iRxAptLimit = element.GetInteger("Rxaptlimit");
      fltTxKa = element.GetFloat("Txka");
      fltHighestBPF = element.GetFloat("High_bpf");
      fltLowestBPF = element.GetFloat("Low_bpf");
      astrFrequency = element.GetStringList("Frequencies_Labels");
      afltFrequency = element.GetFloatList("Frequencies");
      abytHighFrequency = element.GetByteList("High_freqs");
      aiRxTgcaStart = element.GetIntegerList("Tgcana_start");
      aiRxTgcaEnd = element.GetIntegerList("Tgcana_end");
      aiRxTgcaInc = element.GetIntegerList("Tgcana_inc");

      freq_bpf_coef bpfcoeff = (freq_bpf_coef)element.GetStructure("B_freq_params", typeof(freq_bpf_coef));
      // Replaces aiBPFLimit and aiBPFCoef with arrays sized from the file, not from the
      // constructor's 3 x 168 layout.
      bpfcoeff.Get(ref aiBPFLimit, ref aiBPFCoef);

      log_shape[] logshapes = (log_shape[])element.GetStructureList("log_shapes", typeof(log_shape));
      // The label and parameter tables are reallocated to the number of shapes in the file, with 5
      // parameters each.
      astrRxLogShape = new string[logshapes.Length];
      afltRxLogParameters = new float[logshapes.Length, 5];
      for (int i = 0; i < logshapes.Length; i++)
        logshapes[i].Get(astrRxLogShape, afltRxLogParameters, i);

      astrTxVoltage = element.GetStringList("Power_labels");
      aiTxVoltage = element.GetIntegerList("Powers_values");

      astrFrameAverage = element.GetStringList("Frame_avg_labels");
      aiFrameAverage = element.GetIntegerList("Frame_avgs");
      iMaxVoltage = element.GetInteger("Max_voltage");
      iMinVoltage = element.GetInteger("Min_voltage");

      // pulse wave parameters
      fltPwdRxKamax = element.GetFloat("PW_rxkamax");
      fltPwdRxKamin = element.GetFloat("PW_rxkamin");
      iPwdRxAptLimit = element.GetInteger("PW_rxaptlimit");
      fltPwdTxKa = element.GetFloat("PW_txka");

      astrPwdFrequency = element.GetStringList("PW_freqlabels");
      afltPwdDemodFreq = element.GetFloatList("PW_frequencies");
      afltPwdFilterFreq = element.GetFloatList("PW_freqfilters");
      aiPwdDemodFreq = element.GetIntegerList("PW_demod");
      abytPwdHighFrequency = element.GetByteList("PW_high_freqs");

      aiPwdRxTgcaStart = element.GetIntegerList("PW_tgcana_start");
      aiPwdRxTgcaEnd = element.GetIntegerList("PW_tgcana_end");
      aiPwdRxTgcaInc = element.GetIntegerList("PW_tgcana_inc");
      aiPwdPowerMax = element.GetIntegerList("PW_Power_Max");

      astrPwdTxVoltage = element.GetStringList("PW_power_labels");
      aiPwdTxVoltage = element.GetIntegerList("PW_powers");
      bpfcoeff = (freq_bpf_coef)element.GetStructure("PW_freq_params", typeof(freq_bpf_coef));
      // Only coefficients are recovered for PW; no limits were written for them.
      bpfcoeff.Get(ref aiPwdBPFCoef);
      strPwdLogShape = element.GetString("PW_LOG_Label");
      afltPwdLogParameters = element.GetFloatList("PW_LOG_Values");

      aiPwdPRF = element.GetIntegerList("PW_prf");
      aiPwdGateSize = element.GetIntegerList("PW_gatesize");
      iPwdMinVoltage = element.GetInteger("PW_minvoltage");
      iPwdMaxVoltage = element.GetInteger("PW_maxvoltage");

      // color velocity imaging parameters
      fltCfmRxKamax = element.GetFloat("CFM_rxkamax");
      fltCfmRxKamin = element.GetFloat("CFM_rxkamin");
      iCfmRxAptLimit = element.GetInteger("CFM_rxaptlimit");
      fltCfmTxKa = element.GetFloat("CFM_txka");

      astrCfmFrequency = element.GetStringList("CFM_freqlabels");
      afltCfmDemodFreq = element.GetFloatList("CFM_frequencies");
      afltCfmFilterFreq = element.GetFloatList("CFM_freqfilters");
      aiCfmDemodFreq = element.GetIntegerList("CFM_demod");
      abytCfmHighFrequency = element.GetByteList("CFM_high_freqs");

      aiCfmRxTgcaStart = element.GetIntegerList("CFM_tgcana_start");
      aiCfmRxTgcaEnd = element.GetIntegerList("CFM_tgcana_end");
      aiCfmRxTgcaInc = element.GetIntegerList("CFM_tgcana_inc");
      aiCfmPowerMax = element.GetIntegerList("CFM_power_Max");

      astrCfmTxVoltage = element.GetStringList("CFM_power_labels");
      aiCfmTxVoltage = element.GetIntegerList("CFM_powers");
      bpfcoeff = (freq_bpf_coef)element.GetStructure("CFM_freq_params", typeof(freq_bpf_coef));
      bpfcoeff.Get(ref aiCfmBPFCoef);
      aiCfmPRF = element.GetIntegerList("CFM_prf");
      iCfmMinVoltage = element.GetInteger("CFM_minvoltage");
      iCfmMaxVoltage = element.GetInteger("CFM_maxvoltage");

      // load mi ti coefficients
      MITIS temp = (MITIS)element.GetStructure("B_MI_TI", typeof(MITIS));
      BMITIS = temp.GetMITISCoeff;
      temp = (MITIS)element.GetStructure("PW_MI_TI", typeof(MITIS));
      PWMITIS = temp.GetMITISCoeff;
      temp = (MITIS)element.GetStructure("CFM_MI_TI", typeof(MITIS));
      CFMMITIS = temp.GetMITISCoeff;

      // load mi ti coefficients for M/MM imaging
      if (version >= 2)
      {
        temp = (MITIS)element.GetStructure("M_MI_TI", typeof(MITIS));
        MMITIS = temp.GetMITISCoeff;
      }

      // Reset first so that a file older than version 3 never inherits an offset from a previous
      // load into this struct.
      fltRadiusOffset = 0;
      if (version >= 3)
      {
        fltRadiusOffset = element.GetFloat("RadiusOffset");
      }

    }
    #endregion

    /// <summary>
    /// Overwrites file. The writer is closed also if Serialize throws.
    /// </summary>
    public bool Serialize(string file)
    {
      using (System.IO.StreamWriter writer = new System.IO.StreamWriter(file))
      {
        // The root name "probe" is what Deserialize checks the loaded element against.
        TextSerializer serializer = new TextSerializer("probe", writer);
        bool bBeautify = true;
        // Returns the serializer's own success flag; the output is written with beautify turned
        // on.
        return serializer.Serialize(this, SerializedType.STRUCTURE, bBeautify);
      }
    }

    /// <summary>
    /// Returns false when the id is not a known probe, when the file fails to build, or when its
    /// root element is not "probe". Otherwise it loads the file into this struct and returns true.
    /// </summary>
    public bool Deserialize(ushort ushID)
    {
      // The path is resolved before the known-probe check, but it is only opened once that check
      // passes.
      String path = MELVAVEL.ReadClip.ProbeFileClass.GetProbeFileName(ushID, false);
      if (ConfigurationClass.KnownProbe(ushID))
      {
        TextDeserializer tds = new TextDeserializer(path);
        if (tds.Build())
        {
          Element element = tds.GetElement();
          if (element.Id != "probe")
          {
            return false;
          }
          TextDeserialize(element, this);
          // Runs on ConfigurationClass.stProbes, which Pitch, AngleGeo and YZero on that instance
          // rely on.
          ConfigurationClass.stProbes.InitGeometry();		//Init Geometry pour connaitre la taille du banana mémoire !
          return (true);
        }
        else
        {
          return false;
        }
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Returns the quoted Name value if it appears in the file's first four lines. Otherwise it
    /// returns "UNKNOWN" when the file exists, including when the id is not a known probe, and
    /// "MISSING" when it does not.
    /// </summary>
    public string ExtractProbeName(ushort ushID)
    {
      string path = MELVAVEL.ReadClip.ProbeFileClass.GetProbeFileName(ushID, false);
      if (ConfigurationClass.KnownProbe(ushID))
      {
        // we don't want to read all properties ( we lose time), so
        // check the four first lines ( with Name)
        System.IO.StreamReader sr = new System.IO.StreamReader(path);
        String seq;
        String readName = "";
        // Reads at most four lines, enough to reach Name, which TextSerialize writes right after
        // Version.
        for (int i = 0; i < 4; i++)
        {
          seq = sr.ReadLine();
          if (seq != null)
          {
            int index = seq.LastIndexOf("Name=");
            if (index >= 0)
            {
              // Finds the opening quote after the last "Name=" on the line; the text in between
              // may contain spaces.
              index = seq.IndexOf('\"', index + "Name=".Length);
              if (index > 0)
              {
                // seq = Name="cxla 8to3    BMO1064"
                readName = seq.Substring(index + 1).Trim();
                // After the opening quote, the rest of the line still ends with the closing quote.
                // Cutting from that quote leaves only the name, for example cxla 8to3    BMO1064.
                index = readName.IndexOf('\"');
                readName = readName.Remove(index, readName.Length - index).Trim();
                sr.Close();
                return readName;
              }
            }
          }
        }
        sr.Close();
      }
      // Reached when the id is unknown or no quoted name was found in the first four lines.
      if (System.IO.File.Exists(path))
      {
        return "UNKNOWN";
      }
      else
      {
        return "MISSING";
      }
    }

  }
}
