/*
 * Counts down an offer's time. Setting Offer takes the duration in seconds from Offer.Data.time
 * and picks a display format. StartTimer records the start, and TimeLeft and TimeLeftString
 * measure the remaining seconds against the clock.
 */
using System;
using UnityEngine;

namespace Offers
{
	public class TimeOffer
	{
		private int duration;
		private FormatUtility.TimeFormat format;
		private OfferItem offer;

		public TimeOffer(OfferItem offer)
		{
			Offer = offer;
		}

		public OfferItem Offer
		{
			get
			{
	        	return offer;
	        }

			set
			{
				offer = value;
				// This reads Offer.Data, so the constructor needs an offer whose Data is set.
				duration = Offer.Data.time;

				SetFormat(duration);
			}
		}
		public bool Started { get; set; }
		public DateTime StartTime { get; set; }
		public int TimeLeft {
			get {
				// Uses the local clock. Example: a duration of 300 with 120.7 s elapsed gives 179
				// after truncation, and past the end it stays at 0. Before StartTimer, StartTime
				// is DateTime.MinValue, so the result is 0.
				double secondsLeft = duration - (DateTime.Now - StartTime).TotalSeconds;

				return secondsLeft < 0d ? 0 : (int)secondsLeft;
			}
		}
		public TimerData TimerData { 
			get {
				if (Offer.UIData != null && Offer.UIData.timerData != null) {
					return Offer.UIData.timerData;
				} else {
					return null;
				}
			}
		}
		public bool IsSupportTray {
			get {
				// Needs UIData and timerData to be non-null, unlike TimerData.
				return offer.UIData.timerData.supportTray;
			}
		}
		public string Id
		{
	    	get {
				return Offer.Id;
	        }
		}

		#region public functions
		public void StartTimer()
		{
	        Started = true;
	        StartTime = DateTime.Now;
		}

		public string TimeLeftString()
		{
	    	return TimeLeftString(format);
	    }

		public string TimeLeftString(FormatUtility.TimeFormat timeFormat)
		{
			return FormatUtility.FormatToTime(TimeLeft, timeFormat);
		}
	    #endregion

	    #region private functions
		private void SetFormat(int durationInSeconds)
		{
			// Both bounds are exclusive: exactly 3600 s uses MS, and exactly 60 s uses S.
			if (durationInSeconds > 3600) {
				format = FormatUtility.TimeFormat.HMS;
			} else if (durationInSeconds > 60) {
				format = FormatUtility.TimeFormat.MS;
			} else {
				format = FormatUtility.TimeFormat.S;
			}
		}
		#endregion
	}
}
