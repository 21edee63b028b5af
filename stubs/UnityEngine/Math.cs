// Stand-in for the Unity engine (UnityEngine), math: Vector3, Vector4, Quaternion, Mathf, Random, Color.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A point or direction in 3D.
    /// </summary>
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float _x, float _y, float _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0f, 0f, 0f); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1f, 1f, 1f); }
        }

        public static Vector3 forward
        {
            get { return new Vector3(0f, 0f, 1f); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        /// <summary>
        /// Internal here, so scripts outside this assembly can't call it, while Unity's
        /// Vector3.Scale is public; it multiplies component by component, e.g. (1,2,3) and (4,5,6)
        /// give (4,10,18).
        /// </summary>
        internal static Vector3 Scale(Vector3 _a, Vector3 _b)
        {
            return new Vector3(_a.x * _b.x, _a.y * _b.y, _a.z * _b.z);
        }

        public static Vector3 operator +(Vector3 _a, Vector3 _b)
        {
            return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
        }

        public static Vector3 operator -(Vector3 _a, Vector3 _b)
        {
            return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
        }

        public static Vector3 operator *(Vector3 _a, float _d)
        {
            return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d);
        }

        /// <summary>
        /// Equal when closer than 0.00001.
        /// </summary>
        public static bool operator ==(Vector3 _a, Vector3 _b)
        {
            return (_a - _b).magnitude < 1e-5f;
        }

        public static bool operator !=(Vector3 _a, Vector3 _b)
        {
            return !(_a == _b);
        }

        public override bool Equals(object _other)
        {
            return _other is Vector3 && this == (Vector3)_other;
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode();
        }
    }

    /// <summary>
    /// Four floats, e.g. a clip rectangle.
    /// </summary>
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float _x, float _y, float _z, float _w)
        {
            x = _x;
            y = _y;
            z = _z;
            w = _w;
        }
    }

    /// <summary>
    /// A rotation; Euler angles in degrees, applied Z, then X, then Y as Unity does.
    /// </summary>
    public struct Quaternion
    {
        const float Deg = (float)(180.0 / Math.PI);

        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float _x, float _y, float _z, float _w)
        {
            x = _x;
            y = _y;
            z = _z;
            w = _w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0f, 0f, 0f, 1f); }
        }

        /// <summary>
        /// Each angle in 0..360.
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                float ex = (float)Math.Asin(Math.Clamp(2f * (w * x - y * z), -1f, 1f));
                float ey = (float)Math.Atan2(2f * (w * y + x * z), 1f - 2f * (x * x + y * y));
                float ez = (float)Math.Atan2(2f * (w * z + x * y), 1f - 2f * (x * x + z * z));
                return new Vector3(Wrap(ex * Deg), Wrap(ey * Deg), Wrap(ez * Deg));
            }
        }

        static float Wrap(float _angle)
        {
            _angle %= 360f;
            return _angle < 0f ? _angle + 360f : _angle;
        }

        public static Quaternion Euler(float _x, float _y, float _z)
        {
            return AngleAxis(_y, new Vector3(0f, 1f, 0f)) * AngleAxis(_x, new Vector3(1f, 0f, 0f)) * AngleAxis(_z, Vector3.forward);
        }

        public static Quaternion AngleAxis(float _angle, Vector3 _axis)
        {
            float m = _axis.magnitude;
            if (m == 0f)
            {
                return identity;
            }
            float half = _angle / Deg / 2f;
            float s = (float)Math.Sin(half) / m;
            return new Quaternion(_axis.x * s, _axis.y * s, _axis.z * s, (float)Math.Cos(half));
        }

        static float Dot(Quaternion _a, Quaternion _b)
        {
            return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z + _a.w * _b.w;
        }

        /// <summary>
        /// Degrees between the two rotations.
        /// </summary>
        public static float Angle(Quaternion _a, Quaternion _b)
        {
            float dot = Math.Min(Math.Abs(Dot(_a, _b)), 1f);
            return dot > 0.999999f ? 0f : (float)Math.Acos(dot) * 2f * Deg;
        }

        /// <summary>
        /// Internal here, while Unity's Quaternion.Inverse is public; this version divides the
        /// conjugate by the squared length, so a unit quaternion gives its conjugate.
        /// </summary>
        internal static Quaternion Inverse(Quaternion _q)
        {
            float n = Dot(_q, _q);
            return new Quaternion(-_q.x / n, -_q.y / n, -_q.z / n, _q.w / n);
        }

        /// <summary>
        /// Straight blend along the shorter way, normalized; t clamped to 0..1.
        /// </summary>
        public static Quaternion Lerp(Quaternion _a, Quaternion _b, float _t)
        {
            _t = Mathf.Clamp(_t, 0f, 1f);
            float sign = Dot(_a, _b) < 0f ? -1f : 1f;
            Quaternion q = new Quaternion(_a.x + (sign * _b.x - _a.x) * _t, _a.y + (sign * _b.y - _a.y) * _t,
                _a.z + (sign * _b.z - _a.z) * _t, _a.w + (sign * _b.w - _a.w) * _t);
            float n = (float)Math.Sqrt(Dot(q, q));
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        /// <summary>
        /// Blend at constant angular speed along the shorter way; t clamped to 0..1.
        /// </summary>
        public static Quaternion Slerp(Quaternion _a, Quaternion _b, float _t)
        {
            _t = Mathf.Clamp(_t, 0f, 1f);
            float dot = Dot(_a, _b);
            float sign = dot < 0f ? -1f : 1f;
            dot *= sign;
            if (dot > 0.9995f)
            {
                return Lerp(_a, _b, _t);
            }
            double theta = Math.Acos(dot);
            float wa = (float)(Math.Sin((1 - _t) * theta) / Math.Sin(theta));
            float wb = sign * (float)(Math.Sin(_t * theta) / Math.Sin(theta));
            return new Quaternion(wa * _a.x + wb * _b.x, wa * _a.y + wb * _b.y, wa * _a.z + wb * _b.z, wa * _a.w + wb * _b.w);
        }

        public static Quaternion operator *(Quaternion _a, Quaternion _b)
        {
            return new Quaternion(
                _a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
                _a.w * _b.y + _a.y * _b.w + _a.z * _b.x - _a.x * _b.z,
                _a.w * _b.z + _a.z * _b.w + _a.x * _b.y - _a.y * _b.x,
                _a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);
        }

        /// <summary>
        /// The point rotated.
        /// </summary>
        public static Vector3 operator *(Quaternion _q, Vector3 _v)
        {
            Quaternion r = _q * new Quaternion(_v.x, _v.y, _v.z, 0f) * Inverse(_q);
            return new Vector3(r.x, r.y, r.z);
        }

        /// <summary>
        /// Equal when the rotations are (almost) the same.
        /// </summary>
        public static bool operator ==(Quaternion _a, Quaternion _b)
        {
            return Dot(_a, _b) > 0.999999f;
        }

        public static bool operator !=(Quaternion _a, Quaternion _b)
        {
            return !(_a == _b);
        }

        public override bool Equals(object _other)
        {
            return _other is Quaternion && this == (Quaternion)_other;
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode() ^ w.GetHashCode();
        }
    }

    /// <summary>
    /// Float helpers.
    /// </summary>
    public static class Mathf
    {
        public static float Abs(float _f)
        {
            return Math.Abs(_f);
        }

        public static float Clamp(float _value, float _min, float _max)
        {
            return _value < _min ? _min : (_value > _max ? _max : _value);
        }

        public static int Min(int _a, int _b)
        {
            return Math.Min(_a, _b);
        }

        public static int Max(int _a, int _b)
        {
            return Math.Max(_a, _b);
        }
    }

    /// <summary>
    /// Random numbers.
    /// </summary>
    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>
        /// Between min and max, both included.
        /// </summary>
        public static float Range(float _min, float _max)
        {
            // In this stub, max itself never comes back when max > min, because NextDouble stays
            // below 1; Unity's float Range includes max.
            return _min + (float)random.NextDouble() * (_max - _min);
        }

        /// <summary>
        /// From min included to max excluded.
        /// </summary>
        public static int Range(int _min, int _max)
        {
            return _max <= _min ? _min : random.Next(_min, _max);
        }
    }

    /// <summary>
    /// A colour with red, green, blue and alpha in 0..1.
    /// </summary>
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float _r, float _g, float _b)
        {
            r = _r;
            g = _g;
            b = _b;
            a = 1f;
        }

        public static Color grey
        {
            get { return new Color(0.5f, 0.5f, 0.5f); }
        }

        public static Color white
        {
            get { return new Color(1f, 1f, 1f); }
        }
    }
}
