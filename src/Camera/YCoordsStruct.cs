/*
 * Holds vertical camera limits. The constructor takes the maximum first, then the minimum.
 */
namespace Camera
{
    public struct YCoordsStruct
    {
        public YCoordsStruct(float yMaxValue, float yMinValue)
        {
            YMaxValue = yMaxValue;
            YMinValue = yMinValue;
        }

        public float YMaxValue;
        public float YMinValue;
    }
}
