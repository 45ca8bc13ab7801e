/*
 * Holds one coded billing key string, returned as stored through GetCodedKey with no decoding done
 * here.
 */
using Solitaire.Core;

namespace Solitaire.Core.Android
{
	public static class BillingKey
	{
		public static string GetCodedKey()
		{
			return _billingKeyCoded;
		}

		/// <summary>
		/// A static readonly field set once, so every call returns the same string.
		/// </summary>
		private static readonly string _billingKeyCoded = "LHHAHi@MAfjpgjhF8v/A@PDE@@NB@P7@LHHABfJB@PD@qkg/TnMBTBbT@8IJVJvHkLUdjQjaHR8PXLBChMPuWkWg6HqoMOPPUw07sptGoUANoDgldO/hxoClGmw2oJ3X`pAEQ6YAWc1NIN@*KDhMWdBBpC1*eF3IXPeodCrl6i110EDNqkKQ1*xpKhNY5XfXc.tRTXcUEQ6Xn*QCU.odHGeT1eHkrTglU7o01r*@0jVHn33r21mO0Nc`peAOGFRMrYeyoQj*7GNUr.RGbdaHn@IGSJCjluRqNtG/0.abd3j22HWYKyBiCqTHL6OGwuQ`aV3BLgHDkiKMVP.BGphl*g6/o/o1E2yX8UOCGJaaUFpRJAQc@PaBegL8J`d6SSpCGvHC@P@A";
	}
}
