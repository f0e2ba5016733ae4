/*
 * Bit flags, so several platforms combine with |; None means none.
 */
using System;

[Flags]
public enum SupportedPlatforms
{
	None = 0,
	Android = (1 << 0),
	iOS = (1 << 1),
	Windows = (1 << 2),
	OSX = (1 << 3),
	Switch = (1 << 4)
};
