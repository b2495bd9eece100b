/*
 * Decides whether a tracking step runs and remembers a yes in PlayerPrefs under "tracking_" plus
 * the tracking code. A forced instance always answers yes; otherwise Build.VERSION.SDK_INT must be
 * at least build, and three random draws must each fall below the matching entry of values.
 */
using UnityEngine;
using Plugin.Utility;
using System;

namespace Plugin {
	public class Tracking {

		public bool force = false;
		public static Tracking FORCE { 
			get{ return new Tracking(true); } 
		}
		
		public int build = 17;
		public float[] values = new float[3];
	
		public Tracking () {}

		public Tracking (bool force){
			this.force = force;
		}

		public Tracking (float[] values){
			this.values = values;
		}
	
		private static readonly string KEY_PREFIX = "tracking_";
		public bool IsTracking ( IAdvertisingTracking tracking ) {

			if(force){
				setTrackingInitializate (tracking);
				return true;
			}else{

				if(Build.VERSION.SDK_INT >= build){
					// The chance is the product of the three values: {0.5, 0.5, 0.2} gives 0.05.
					// The default zeros never pass, since Random.value is never below 0.
					if(UnityEngine.Random.value < values[0]){
						if(UnityEngine.Random.value < values[1]){
							if(UnityEngine.Random.value < values[2]){

								// Once a code is marked, later unforced calls answer false.
								if(getTrackingInitializate (tracking) == false){
									setTrackingInitializate (tracking);
									return true;
								}

							}
						}
					}
				}

			}

			return false;
		}
		
		public void setTrackingInitializate ( IAdvertisingTracking tracking ) {
			PlayerPrefs.SetInt (KEY_PREFIX+tracking.TrackingCode, 1);
			PlayerPrefs.Save();
		}
		
		public bool getTrackingInitializate ( IAdvertisingTracking tracking ) {

			if(PlayerPrefs.HasKey(KEY_PREFIX+tracking.TrackingCode)==false){
				PlayerPrefs.SetInt (KEY_PREFIX+tracking.TrackingCode, 0);
				PlayerPrefs.Save();
			}

			return (PlayerPrefs.GetInt (KEY_PREFIX+tracking.TrackingCode) == 1)?true:false;
		}
		
	}

}
