// Stand-in for UnityEngine.Matrix4x4: a 4x4 transform matrix (TRS, products, inverse, transforming points and vectors).
using System;

namespace UnityEngine
{
	public struct Matrix4x4
	{
		// mRC: row R, column C.
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;
		public float m30, m31, m32, m33;

		public static Matrix4x4 identity
		{
			get { return new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f }; }
		}

		// Translation, rotation and scale: points are scaled, then rotated, then moved.
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 r = q * new Vector3(s.x, 0f, 0f);
			Vector3 u = q * new Vector3(0f, s.y, 0f);
			Vector3 f = q * new Vector3(0f, 0f, s.z);
			return new Matrix4x4
			{
				m00 = r.x, m01 = u.x, m02 = f.x, m03 = pos.x,
				m10 = r.y, m11 = u.y, m12 = f.y, m13 = pos.y,
				m20 = r.z, m21 = u.z, m22 = f.z, m23 = pos.z,
				m33 = 1f
			};
		}

		static float[] Rows(Matrix4x4 m)
		{
			return new float[]
			{
				m.m00, m.m01, m.m02, m.m03,
				m.m10, m.m11, m.m12, m.m13,
				m.m20, m.m21, m.m22, m.m23,
				m.m30, m.m31, m.m32, m.m33
			};
		}

		static Matrix4x4 FromRows(float[] a)
		{
			return new Matrix4x4
			{
				m00 = a[0], m01 = a[1], m02 = a[2], m03 = a[3],
				m10 = a[4], m11 = a[5], m12 = a[6], m13 = a[7],
				m20 = a[8], m21 = a[9], m22 = a[10], m23 = a[11],
				m30 = a[12], m31 = a[13], m32 = a[14], m33 = a[15]
			};
		}

		// The inverse by Gauss-Jordan elimination; a singular matrix gives all zeros, as in Unity.
		public Matrix4x4 inverse
		{
			get
			{
				float[] a = Rows(this);
				double[,] w = new double[4, 8];
				for (int i = 0; i < 4; i++)
				{
					for (int j = 0; j < 4; j++)
						w[i, j] = a[i * 4 + j];
					w[i, 4 + i] = 1.0;
				}
				for (int col = 0; col < 4; col++)
				{
					int pivot = col;
					for (int i = col + 1; i < 4; i++)
						if (Math.Abs(w[i, col]) > Math.Abs(w[pivot, col]))
							pivot = i;
					if (Math.Abs(w[pivot, col]) < 1E-12)
						return new Matrix4x4();
					for (int j = 0; j < 8; j++)
					{
						double t = w[col, j];
						w[col, j] = w[pivot, j];
						w[pivot, j] = t;
					}
					double p = w[col, col];
					for (int j = 0; j < 8; j++)
						w[col, j] /= p;
					for (int i = 0; i < 4; i++)
					{
						if (i == col)
							continue;
						double factor = w[i, col];
						for (int j = 0; j < 8; j++)
							w[i, j] -= factor * w[col, j];
					}
				}
				float[] result = new float[16];
				for (int i = 0; i < 4; i++)
					for (int j = 0; j < 4; j++)
						result[i * 4 + j] = (float)w[i, 4 + j];
				return FromRows(result);
			}
		}

		public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			float[] a = Rows(lhs);
			float[] b = Rows(rhs);
			float[] c = new float[16];
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					c[i * 4 + j] = a[i * 4] * b[j] + a[i * 4 + 1] * b[4 + j] + a[i * 4 + 2] * b[8 + j] + a[i * 4 + 3] * b[12 + j];
			return FromRows(c);
		}

		// Affine transform of a point (the bottom row is ignored).
		public Vector3 MultiplyPoint3x4(Vector3 v)
		{
			return new Vector3(
				m00 * v.x + m01 * v.y + m02 * v.z + m03,
				m10 * v.x + m11 * v.y + m12 * v.z + m13,
				m20 * v.x + m21 * v.y + m22 * v.z + m23);
		}

	}
}
