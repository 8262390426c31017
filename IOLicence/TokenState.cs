/*
 * Combinable token state flags; zero matches no named state.
 */
using System;

namespace IOLicence
{
    [Flags()]
	public enum TokenState
	{
		Available = 0x01,
		Used = 0x02,
		ReplaceMode = 0x08
	}
}
