using UnityEngine;

namespace SponsorPay
{
	/// <summary>
	/// A data type combining the ID of the newly added coins transaction with its value.
	/// </summary>
	public class DeltaOfCoins
	{
		/// <summary>
		/// Leaves both properties at their defaults, so ltid is null and deltaOfCoins is 0 until
		/// assigned.
		/// </summary>
		public DeltaOfCoins ()
		{
		}


		/// <summary>
		/// Gets or sets the ltid, a unique transaction ID.
		/// </summary>
		/// <value>The ltid string.</value>
		public string ltid {
			get;
			set;
		}

		
		/// <summary>
		/// Gets or sets the delta of coins, i.e. the amount that an advertiser should credit the user.
		/// </summary>
		/// <value>The delta of coins.</value>
		public double deltaOfCoins {
			get;
			set;
		}
	}
}
