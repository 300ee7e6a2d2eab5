// Stand-in for the BG Curve spline asset: a path of straight segments through its points, and a
// cursor that moves an object along it at a linear speed.
using BansheeGz.BGSpline.Curve;
using UnityEngine;

namespace BansheeGz.BGSpline.Curve
{
    public class BGCurve : MonoBehaviour
    {
        /// <summary>The path's points, in world space.</summary>
        public Vector3[] points;

        public float length
        {
            get
            {
                float sum = 0;
                for (int i = 1; i < points.Length; i++)
                    sum += (points[i] - points[i - 1]).magnitude;
                return sum;
            }
        }

        public Vector3 PositionAt(float distance)
        {
            for (int i = 1; i < points.Length; i++)
            {
                float segment = (points[i] - points[i - 1]).magnitude;
                if (distance <= segment)
                    return Vector3.Lerp(points[i - 1], points[i], segment == 0 ? 1 : distance / segment);
                distance -= segment;
            }
            return points[points.Length - 1];
        }
    }
}

namespace BansheeGz.BGSpline.Components
{
    public class BGCcCursorChangeLinear : MonoBehaviour
    {
        public enum OverflowControlEnum { PingPong, Stop }

        public float Speed;
        public OverflowControlEnum OverflowControl;
        /// <summary>The cursor's distance along the path.</summary>
        public float Distance;
        /// <summary>The object that stands at the cursor, as the asset's translate component sets it.</summary>
        public Transform target;

        void Update()
        {
            BGCurve curve = GetComponent<BGCurve>();
            float length = curve.length;
            Distance += Speed * Time.deltaTime;
            if (Distance < 0 || Distance > length)
            {
                Distance = Distance < 0 ? 0 : length;
                if (OverflowControl == OverflowControlEnum.PingPong)
                    Speed = -Speed;
            }
            if (target != null)
                target.position = curve.PositionAt(Distance);
        }
    }
}
