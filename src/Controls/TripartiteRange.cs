/*
 * Classifies a float reading into one of three inclusive bands, returning None when it lies in no
 * band.
 */
using Dorbevel.Logger.Objects;

namespace eTuber.Controls
{
  public class TripartiteRange
  {
    public enum RangeType
    {
      None,
      Lower,
      Middle,
      Upper
    }

    /// <summary>
    /// The default bands are 0 to 33, 33.01 to 66 and 66.01 to 100. A value in a gap such as
    /// 33.005, a value below 0 or above 100, or NaN matches none and yields None.
    /// </summary>
    private Pair<float, float> _lowerThird = new Pair<float, float>(0f, 33f);
    private Pair<float, float> _middleThird = new Pair<float, float>(33.01f, 66f);
    private Pair<float, float> _upperThird = new Pair<float, float>(66.01f, 100f);

    public TripartiteRange()
    {
    }

    public TripartiteRange(Pair<float, float> lowerThird, Pair<float, float> middleThird, Pair<float, float> upperThird)
    {
      _lowerThird = lowerThird;
      _middleThird = middleThird;
      _upperThird = upperThird;
    }

    /// <summary>
    /// Checks the bands in the order Lower, Middle, Upper and returns the first match, so with
    /// overlapping custom bands the lower one wins. First is the inclusive lower bound and Second
    /// the inclusive upper bound, so a band whose First exceeds its Second never matches.
    /// </summary>
    public RangeType DetectRangeType(float measurement)
    {
      if (IsWithinLowerThird(ref measurement))
      {
        return RangeType.Lower;
      }
      if (IsWithinMiddleThird(ref measurement))
      {
        return RangeType.Middle;
      }
      if (IsWithinUpperThird(ref measurement))
      {
        return RangeType.Upper;
      }
      return RangeType.None;
    }

    private bool IsWithinLowerThird(ref float measurement)
    {
      return measurement >= _lowerThird.First && measurement <= _lowerThird.Second;
    }

    private bool IsWithinMiddleThird(ref float measurement)
    {
      return measurement >= _middleThird.First && measurement <= _middleThird.Second;
    }

    private bool IsWithinUpperThird(ref float measurement)
    {
      return measurement >= _upperThird.First && measurement <= _upperThird.Second;
    }
  }
}
