/*
 * Names the first five positions of a 16-bit OCP.1 bit set: each Boolean property reads or writes
 * the base indexer at a fixed position, from 0 for PinMap to 4 for AlignmentGain, and the other
 * positions have no name here.
 */
using System;

namespace ZalvaLix.AES70
{
	/// <summary>
	/// OCP.1 data structure
	/// </summary>
	public class OcaMediaConnectorElement : OcaBitSet16 
	{
		public OcaMediaConnectorElement() {}
		public OcaMediaConnectorElement(ushort data) : base(data) {}	
		public Boolean PinMap
		{
			get{ return this[0]; }
			set{ this[0] = value; }
		}
		public Boolean Connection
		{
			get{ return this[1]; }
			set{ this[1] = value; }
		}
		public Boolean Coding
		{
			get{ return this[2]; }
			set{ this[2] = value; }
		}
		public Boolean AlignmentLevel
		{
			get{ return this[3]; }
			set{ this[3] = value; }
		}
		public Boolean AlignmentGain
		{
			get{ return this[4]; }
			set{ this[4] = value; }
		}
	}
}
