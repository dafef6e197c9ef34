/*
 * Clamps a position into a fixed rectangle. The constructor stores the X and Y limits, and
 * UpdateTargetPos clamps x and then y, leaving z untouched. For example, with X limits 0 to 10 and
 * Y limits −2 to 5, (12, −3, −10) becomes (10, −2, −10).
 */
using UnityEngine;

namespace Camera
{
    public class Following2DCamera
    {
        private CameraStruct _cameraCoord;

        public Following2DCamera (XCoordsStruct xCoordsStruct, YCoordsStruct yCoordsStruct)
	    {
	        _cameraCoord = new CameraStruct(xCoordsStruct, yCoordsStruct);
	    }

	    public CameraStruct SayCoord()
	    {
	        return _cameraCoord;
	    }

	    public Vector3 UpdateTargetPos(Vector3 targetPos)
        {
            targetPos = MathTargetPosX(targetPos);
            targetPos = MathTargetPosY(targetPos);
            return targetPos;
        }


        private Vector3 MathTargetPosY(Vector3 targetPos)
        {
            targetPos.y = Mathf.Clamp(targetPos.y, _cameraCoord.YCoords.YMinValue, _cameraCoord.YCoords.YMaxValue);
            return targetPos;
        }
        private Vector3 MathTargetPosX(Vector3 targetPos)
        {
            targetPos.x = Mathf.Clamp(targetPos.x, _cameraCoord.XCoords.XMinValue, _cameraCoord.XCoords.XMaxValue);
            return targetPos;
        } 
    }
}
