/*
 * Identifies a spot on a ticket by pairing a block with a position inside that block. Two keys are
 * equal exactly when both parts match, and ToString renders a readable label.
 */
using System;
using TemplateObjet;
using LoadResources;

using BaseSetup.Tickets;
using TemplateObjet.API;

namespace BaseSetup {
	public struct TicketPositionKey {
		public TicketFieldPosition Block;
		public TypePosBlock Pos;

		public TicketPositionKey(TicketFieldPosition Block, TypePosBlock Pos) {
			this.Block = Block;
			this.Pos = Pos;
		}

		public override string ToString() {
			// The position's description comes first, then the translated connector, then the
			// block's description, with both descriptions lowercased.
			return FormatString.Style(EnumDescription.ReturnDescription(Pos).ToLower()) + " " + LoadPack.Translate("du bloc") + " " + EnumDescription.ReturnDescription(Block).ToLower();
		}

		public static bool operator ==(TicketPositionKey a, TicketPositionKey b) {
			if (a.Block == b.Block && a.Pos == b.Pos)
				return true;
			else
				return false;
		}

		public static bool operator !=(TicketPositionKey a, TicketPositionKey b) {
			return !(a == b);
		}

		public override bool Equals(object obj) {
			// Null or any other type yields false rather than throwing.
			if (obj is TicketPositionKey)
				return this == (TicketPositionKey)obj;
			else
				return false;
		}

		public override int GetHashCode() {
			// Uses the ValueType hash built from the struct's fields.
			return base.GetHashCode();
		}
	}
}
