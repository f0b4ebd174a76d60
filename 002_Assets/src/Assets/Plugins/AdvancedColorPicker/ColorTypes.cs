/*
 * Declares [Flags] channel enums; ColorValueType repeats ColorType's bits 2–512 and adds Alpha as
 * 1, so a channel has the same number in both.
 */
using System;

namespace AdvancedColorPicker
{
	[Flags]
	public enum ColorType
	{
		RGB_R = 2,
		RGB_G = 4,
		RGB_B = 8,
		HSV_H = 16,
		HSV_S = 32,
		HSV_V = 64,
		HSL_H = 128,
		HSL_S = 256,
		HSL_L = 512,
	}

	[Flags]
	public enum ColorValueType
	{
		Alpha = 1,
		RGB_R = 2,
		RGB_G = 4,
		RGB_B = 8,
		HSV_H = 16,
		HSV_S = 32,
		HSV_V = 64,
		HSL_H = 128,
		HSL_S = 256,
		HSL_L = 512,
	}
}
