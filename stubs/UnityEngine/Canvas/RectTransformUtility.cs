// Stand-in for the Unity engine: RectTransformUtility, screen points against UI rectangles (plain projection maths).
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // With no camera (an overlay canvas) world space is screen space.
        static Vector2 ToScreen(Vector3 world, Camera cam) { return cam == null ? (Vector2)world : (Vector2)cam.WorldToScreenPoint(world); }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) { return RectangleContainsScreenPoint(rect, screenPoint, null); }
        /// <summary>
        /// This tests the screen-space bounding box of the four corners. For a rotated rectangle,
        /// points just outside its corners count as inside, whereas Unity tests the rectangle
        /// itself.
        /// </summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3[] corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            Vector2 min = ToScreen(corners[0], cam), max = min;
            for (int i = 1; i < 4; i++)
            {
                Vector2 p = ToScreen(corners[i], cam);
                min = Vector2.Min(min, p);
                max = Vector2.Max(max, p);
            }
            return screenPoint.x >= min.x && screenPoint.x <= max.x && screenPoint.y >= min.y && screenPoint.y <= max.y;
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            if (cam == null)
            {
                worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
                return true;
            }
            Ray ray = cam.ScreenPointToRay(screenPoint);
            Plane plane = new Plane(rect.rotation * Vector3.back, rect.position);
            float enter;
            if (!plane.Raycast(ray, out enter))
            {
                worldPoint = Vector3.zero;
                return false;
            }
            worldPoint = ray.GetPoint(enter);
            return true;
        }
    }
}
