/*
 * Pairs the horizontal and vertical limits that Following2DCamera clamps a camera target into.
 */
namespace Camera
{
    public struct CameraStruct
    {
        public CameraStruct(XCoordsStruct xCoords, YCoordsStruct yCoords)
        {
            XCoords = xCoords;
            YCoords = yCoords;
        }

        public XCoordsStruct XCoords;
        public YCoordsStruct YCoords;
    }
}
