/*
 * Holds a 2D line segment as a start point, start-to-end offset, unit direction and length, which
 * Set always writes together so they stay consistent. Either constructor feeds Set, and a length
 * at or below Epsilon collapses to zero length with zero direction. Point and Projection share one
 * parameter scale, where 0 is Bgn and 1 is End.
 */
using System;
using UnityEngine;

namespace DRARITEC.Unity
{
    [Serializable]
    public partial class LineSegment2
    {
        /// <summary>
        /// Lengths at or below this count as degenerate; LineSegment3 uses the same threshold.
        /// </summary>
        public const float Epsilon = .000001f;

        [SerializeField] private Vector2 _bgn;
        [SerializeField] private Vector2 _vector;
        [SerializeField] private Vector2 _direction;
        [SerializeField] private float _length;

        public LineSegment2(Vector2 bgn, Vector2 direction, float length)
        {
            Set(bgn, direction, length);
        }

        public LineSegment2(Vector2 bgn, Vector2 end)
        {
            Set(bgn, end);
        }

        public Vector2 Bgn
        {
            get { return _bgn; }
        }

        public Vector2 End
        {
            get { return _bgn + _vector; }
        }

        public Vector2 Center
        {
            get { return _bgn + _vector*.5f; }
        }

        public float Length
        {
            get { return _length; }
        }

        public Vector2 Direction
        {
            get { return _direction; }
        }

        public Vector2 Vector
        {
            get { return _vector; }
        }

        /// <summary>
        /// t of 0 gives Bgn and 1 gives End; values outside that range extend along the same line.
        /// </summary>
        public Vector2 Point(float t)
        {
            return _bgn + _vector*t;
        }

        /// <summary>
        /// Dividing the dot product by the length converts distance along the segment into the same
        /// t scale as Point. For example, with Bgn (0,0), End (4,0) and pt (2,3), this gives 2/4 =
        /// 0.5. A zero-length segment returns 0.
        /// </summary>
        public float Projection(Vector2 pt)
        {
            return _length <= 0 ? 0 : Vector3.Dot(pt - Bgn, _direction) / _length;
        }

        /// <summary>
        /// Since _direction is unit length, this is the signed perpendicular distance. For
        /// direction (1,0) from the origin, pt (0,1) gives 1, meaning pt is on the counterclockwise
        /// side. It is 0 for a degenerate segment.
        /// </summary>
        public float Cross(Vector2 pt)
        {
            return _direction.x*(pt.y - _bgn.y) - _direction.y*(pt.x - _bgn.x);
        }

        public bool Intersection(Vector3 linePt, Vector3 lineDir, out Vector2 intersection)
        {
            return Intersection(this, linePt, lineDir, out intersection);
        }

        public bool Intersection(LineSegment2 s, out Vector2 intersection)
        {
            return Intersection(this, s, out intersection);
        }

        public override string ToString()
        {
            return Bgn + "," + End;
        }

        private void Set(Vector2 bgn, Vector2 end)
        {
            _bgn = bgn;
            _vector = end - bgn;
            _length = _vector.magnitude;
            if (_length > Epsilon)
                _direction = _vector/_length;
            else
            {
                _direction = Vector2.zero;
                _length = 0;
            }
        }
        
        /// <summary>
        /// The direction is used as given, not normalized, so End lies exactly length away only for
        /// a unit direction. Negative lengths also collapse to zero.
        /// </summary>
        public  void Set(Vector3 bgn, Vector3 direction, float length)
        {
            _bgn = bgn;
            _direction = direction;
            _length = length;
            if (_length <= Epsilon)
            {
                _direction = Vector3.zero;
                _length = 0;
            }
            _vector = _direction * _length;
        }
    } // end class
}
