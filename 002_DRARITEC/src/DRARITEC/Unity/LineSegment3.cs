/*
 * Holds a 3D segment with the same layout as LineSegment2: a start point, start-to-end offset,
 * unit direction and length. Each Set overload recomputes all four fields together. Lengths at or
 * below LineSegment2.Epsilon become a zero-length segment with zero direction.
 */
using System;
using UnityEngine;

namespace DRARITEC.Unity
{
    [Serializable]
    public class LineSegment3
    {
        [SerializeField] private Vector3 _origin;
        [SerializeField] private Vector3 _direction;
        [SerializeField]private Vector3 _vector;
        [SerializeField] private float _length;

        public LineSegment3(Vector3 origin, Vector3 direction, float length)
        {
            Set(origin, direction, length);
        }

        public LineSegment3(Vector3 bgn, Vector3 end)
        {
            Set(bgn, end);
        }

        public Vector3 Bgn
        {
            get { return _origin; }
        }

        public Vector3 End
        {
            get { return _origin + _vector;  }
        }

        public Vector3 Center {
            get { return _origin + _vector*.5f; }
        }

        public float Length {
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

        public Vector3 Point(float t) {
            return _origin + _vector * t;
        }

        /// <summary>
        /// The result is on the same scale as Point's t. For example, with origin (0,0,0), End
        /// (0,0,2) and pt (1,1,1), this gives 1/2 = 0.5. A zero-length segment returns 0.
        /// </summary>
        public float Projection(Vector3 pt)
        {
            return _length <= 0 ? 0 : Vector3.Dot(pt - Bgn, _direction)/_length;
        }

        /// <summary>
        /// The direction is derived by dividing the offset by its own length, so it is unit length
        /// whenever the segment is not degenerate.
        /// </summary>
        public void Set(Vector3 bgn, Vector3 end)
        {
            _origin = bgn;
            _vector = end - bgn;
            _length = _vector.magnitude;
            if (_length > LineSegment2.Epsilon)
                _direction = _vector / _length;
            else
            {
                _direction = Vector3.zero;
                _length = 0;
            }
        }

        /// <summary>
        /// The direction is not normalized, so the offset equals direction times length and has the
        /// requested length only for a unit direction.
        /// </summary>
        public void Set(Vector3 origin, Vector3 direction, float length)
        {
            _origin = origin;
            _direction = direction;
            _length = length;
            if (_length <= LineSegment2.Epsilon)
            {
                _direction = Vector3.zero;
                _length = 0;
            }
            _vector = _direction * _length;
        }
    } // end class
}
