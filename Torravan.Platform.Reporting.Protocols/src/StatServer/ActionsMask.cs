/*
 * Fixed-size bit set in which each subclass maps bit indices to the values of one action enum. The
 * buffer is sized for the largest of four action counts, so every subclass has the same byte
 * length, whichever enum it uses. The typed SetBit, ClearBit and IsBitSet overloads cast the enum
 * value to an int index. ToString lists the names of set bits, and equality requires the same
 * subclass and identical bytes.
 */
using System;
using System.Text;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Protocols.Internal;


namespace Torravan.Platform.Reporting.Protocols.StatServer
{
	public abstract class ActionsMask
	{
		/// <summary>
		/// detect max bit vector length
		/// </summary>
		private const int SDNActionsCount = 198;
		private const int SCMPActionsCount = 107;
		private const int SRPActionsCount = 91;
		private const int MediaActionsCount = 187;
		/// <summary>
		/// maxEnumLen works out to 198, the DN count.
		/// </summary>
		static readonly int maxEnumLen = Math.Max(Math.Max(SDNActionsCount, SCMPActionsCount), Math.Max(SRPActionsCount, MediaActionsCount));
		/// <summary>
		/// Ceiling division: (198-1)/8+1 = 25 bytes, which holds 200 bits.
		/// </summary>
		static readonly int maxMaskLen = (maxEnumLen - 1)/8 + 1;
		byte[] bin = new byte[maxMaskLen];

		internal ActionsMask()
		{
		}

		protected internal abstract Type EnumType { get; }

		/// <summary>
		/// Bit 10 maps to byte 1 with mask 1&lt;&lt;2. A negative index, or one of 200 or more,
		/// throws IndexOutOfRangeException.
		/// </summary>
		protected internal void SetBit(int bit)
		{ bin[bit/8] |= (byte)(1<<(bit%8)); }

		protected void ClearBit(int bit)
		{ bin[bit/8] &= (byte)~(1<<(bit%8)); }

		protected internal bool IsBitSet(int bit)
		{ return ((bin[bit/8] & (1<<(bit%8))) != 0); }


		public override string ToString()
		{
			return ToString(0);
		}

		public virtual string ToString(int indent)
		{
			StringBuilder bldrInternal = new StringBuilder();
			StringBuilder bldrIndent = new StringBuilder(32);
			for (int i=0; i< indent; i++)
			{
				bldrIndent.Append('\t');   
			}
			// Only indices 0 to n-1 are checked, where n is the number of enum members, and each
			// is named through Enum.GetName. Higher bits, such as those turned on by SetAll, are
			// not printed.
			int len = Enum.GetValues(EnumType).Length;
			for(int i=0; i< len; i++)
			{
				if (IsBitSet(i))
				{
					bldrInternal.Append(bldrIndent).Append(Enum.GetName(EnumType,i)).Append('\n');
				}
			}
			return bldrInternal.ToString();
		}

    public override bool Equals(Object obj)
    {
      if (obj is ActionsMask)
      {
        ActionsMask other = (ActionsMask)obj;
        // The exact subclass must match. A Dn mask and a Campaign mask with the same bytes are not
        // equal.
        if (other.GetType() != GetType())
        {
          return false;
        }
        for (int t = 0; t < bin.Length; t++)
        {
          if (bin[t] != other.bin[t])
          {
            return false;
          }
        }
        return true;
      }
      else
      {
        // Always false here, because obj cannot be this instance when it is not an ActionsMask.
        // This includes null.
        return base.Equals(obj);
      }
    }
		public override int GetHashCode()
		{
			// Combines the type and every byte, so masks that are Equal get equal hashes.
			int hash = this.GetType().GetHashCode();

			for(int t=0; t < bin.Length; t ++)
			{
				hash ^= bin[t].GetHashCode();
			}
			return hash;
		}

		public void SetAll()
		{
			// Sets all 200 bits, including those beyond the subclass's enum.
			for(int i=0; i< maxMaskLen; i++)
			{ bin[i] = 0xFF; } 
		}


		public void ClearAll()
		{
			for(int i=0; i< maxMaskLen; i++)
			{ bin[i] = 0; } 
		}

		internal byte[] GetMask()
		{
			// Returns the live buffer, so a write through the result changes the mask.
			return bin;
		}

		internal void SetMask(byte[] mask)
		{
			// Copies from index 0. A longer array throws, and a shorter one leaves the higher
			// bytes as they were.
			mask.CopyTo(bin, 0);
		}

	  	[Obsolete("Use constructor of DNActionsMask to create instance")]
		public static DnActionMask CreateDnActionMask()
		{
			return new DnActionMask();
		}

		[Obsolete("Use constructor of CampaignActionsMask to create instance")]
		public static CampaignActionsMask CreateCMPActionsMask()
		{
			return new CampaignActionsMask();
		}

		[Obsolete("Use constructor of CampaignActionsMask to create instance")]
		public static CampaignActionsMask CreateCampaignActionsMask()
		{
			return new CampaignActionsMask();
		}

		[Obsolete("Use constructor of RoutePointActionsMask to create instance")]
		public static RoutePointActionsMask CreateRPActionsMask()
		{
			return new RoutePointActionsMask();
		}

	  	[Obsolete("Use constructor of RoutePointActionsMask to create instance")]
		public static RoutePointActionsMask CreateRoutePointActionsMask()
		{
			return new RoutePointActionsMask();
		}
	}

	public class DnActionsMask : ActionsMask
	{
		public DnActionsMask()
		: base()
		{ }

		/// <summary>
		/// Selects the enum that ToString uses for bit names and counts.
		/// </summary>
		protected internal override Type EnumType { get { return typeof(DnActions); } }

		public void SetBit(DnActions actions)  { SetBit((int)actions); }

		public void ClearBit(DnActions actions)  { ClearBit((int)actions); }

		public bool IsBitSet(DnActions actions)  { return IsBitSet((int)actions); }
	}

	[Obsolete("Obsolete. Use DnActionsMask class instead")]
	public class DnActionMask : DnActionsMask
	{
		public DnActionMask()
			: base()
		{
		}
	}

	public class CampaignActionsMask : ActionsMask
	{
	  public CampaignActionsMask():base() {}
		
	  protected internal override Type EnumType { get { return typeof(CampaignActions); } }

	  public void SetBit(CampaignActions actions)  { SetBit((int)actions); }

	  public void ClearBit(CampaignActions actions)  { ClearBit((int)actions); }

	  public bool IsBitSet(CampaignActions actions)  { return IsBitSet((int)actions); }

		/// <summary>
		/// Adds eleven mode bits to whatever is already set. No bit is cleared.
		/// </summary>
		public void SetDialMode()
		{
		  SetBit(CampaignActions.ModePredict);
		  SetBit(CampaignActions.ModeProgress);
		  SetBit(CampaignActions.ModePreview);
		  SetBit(CampaignActions.ModeProgressAndSeize);
		  SetBit(CampaignActions.ModePredictAndSeize);
		  SetBit(CampaignActions.ModePower);
		  SetBit(CampaignActions.ModePowerAndSeize);
		  SetBit(CampaignActions.ModePushPreview);

		  SetBit(CampaignActions.ModeProgressGVP);
		  SetBit(CampaignActions.ModePredictGVP);
		  SetBit(CampaignActions.ModePowerGVP);
		}
	}

	public class RoutePointActionsMask : ActionsMask
	{
		public RoutePointActionsMask():base(){}
		
		protected internal override Type EnumType { get { return typeof(RoutePointActions); } }

	  public void SetBit(RoutePointActions actions)  { SetBit((int)actions); }

	  public void ClearBit(RoutePointActions actions)  { ClearBit((int)actions); }

	  public bool IsBitSet(RoutePointActions actions)  { return IsBitSet((int)actions); }
	}

	public class MediaActionsMask : ActionsMask
	{
	  public MediaActionsMask():base() {}

	  protected internal override Type EnumType { get { return typeof(MediaActions); } }

	  public void SetBit(MediaActions actions)  { SetBit((int)actions); }

	  public void ClearBit(MediaActions actions)  { ClearBit((int)actions); }

	  public bool IsBitSet(MediaActions actions)  { return IsBitSet((int)actions); }
	}
}
