/*
 * Backs SPUser on Android with a Java wrapper object created on first use, passing put data as
 * JSON and reading each key's value back as a JSON string.
 */
using UnityEngine;
using SponsorPay;

namespace SponsorPay {
	public class AndroidSPUser : SPUser {
		AndroidJavaObject spUser;

		AndroidJavaObject SPUserObject {
			get {
				if (spUser == null) {
					spUser = new AndroidJavaObject ("com.sponsorpay.unity.SPUserWrapper");
				}
				return spUser;
			}
		}

		protected override void NativePut (string json) {
			SPUserObject.Call ("put", json);
		}

		protected override string GetJsonMessage (string key) {
			string jsonMessage = SPUserObject.Call<string> ("get", key);
			return jsonMessage;
		}
	}
}
