using System;

namespace Utils
{
	public static class Easing
	{
		/// <summary>
		/// Maps a linear step from 0 to 1 onto the curve of the type, starting slow.
		/// </summary>
		public static float EaseIn(float linearStep, EasingType type)
		{
			switch (type)
			{
				case EasingType.Step:
					return linearStep < 0.5f ? 0 : 1;
				case EasingType.Linear:
					return linearStep;
				case EasingType.Sine:
					return 1 - (float)Math.Cos(linearStep * Math.PI / 2);
				default:
					// Quadratic to Quintic are the powers 2 to 5.
					return (float)Math.Pow(linearStep, (int)type - 1);
			}
		}
	}
}
