/*
 * Social sign-in: login with a callback, logout, and state queries.
 */
using System;

namespace Plugin {
	public interface ISocial {
		bool Actived { get; set; }
		bool isInitializer ();
		void Login (Action<bool> callback);
		void Logout ();
		bool isLogin ();
	}

}
