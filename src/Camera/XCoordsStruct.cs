/*
 * Holds horizontal camera limits. The constructor takes the maximum first, then the minimum.
 */
namespace Camera
{
    public struct XCoordsStruct
    {
        public XCoordsStruct(float xMaxValue, float xMinValue)
        {
            XMaxValue = xMaxValue;
            XMinValue = xMinValue;
        }

        public float XMaxValue;
        public float XMinValue;
    }
}
