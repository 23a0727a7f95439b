// Stand-in for the Unity ARKit plugin: UnityARMatrixOps, the position and rotation held in a pose matrix.
namespace UnityEngine.XR.iOS
{
    public class UnityARMatrixOps
    {
        public static Vector3 GetPosition(Matrix4x4 matrix)
        {
            return matrix.GetColumn(3);
        }

        public static Quaternion GetRotation(Matrix4x4 matrix)
        {
            return Quaternion.LookRotation(matrix.GetColumn(2), matrix.GetColumn(1));
        }
    }
}
