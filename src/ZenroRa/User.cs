/*
 * Holds the users the service describes: a User fills itself from JSON and then registers in the
 * client's UserManager, which keeps one object per id, the newest parse replacing the old.
 * UserManager also owns the local user, made once by its IUserProvider and reset in place by
 * ClearUser.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace ZenroRa {
	[Serializable]
	public class User : IJSONEncodable, IJSONEntity {
		public int id = -1;
		internal string _username;
		public string username {
			get { return _username; }
		}
		public string email;
		public string facebookID;
		public Progress progress = new Progress();

		public virtual void PopulateFromJSON(JSONWrapper json) {
			// When Get returns false, username and email fall back to null and id to -1, so no
			// earlier value survives; facebookID and progress are left to Get alone.
			_username = json.Get("username", ref _username) ? _username : null;
			id = json.Get("id", ref id) ? id : -1;
			email = json.Get("email", ref email) ? email : null;
			json.Get("facebookID", ref facebookID);
			json.Get("progress", ref progress);

			// Needs DallenexClientAPI.instance set; each parse replaces any earlier known user
			// with this id.
			DallenexClientAPI.instance.userManager.AddUser(this);
		}

		public bool isGuest() {
			return facebookID == null && email == null;
		}

		public bool isGuestOrFacebook() {
			return email == null;
		}

		public override string ToString() {
			return string.Format("[User id:{0} username:{1} email:{2} facebookID:{3} ]",
				id, username, email, facebookID);
		}

		public virtual string ConvertToJSON() {
			return "{}";
		}

		public string GetFacebookName() {
			if(this.facebookID == null) {
				return null;
			}

			if(this.facebookID == FacebookWrapper.facebookID) {
				return string.IsNullOrEmpty(FacebookWrapper.facebookName) ? null : FacebookWrapper.facebookName;
			}

			FacebookWrapper.Friend friend = FacebookWrapper.friends.Find((obj) => {
				return obj.id == this.facebookID;
			});
			return friend == null ? null : (string.IsNullOrEmpty(friend.name) ? null : friend.name);
		}

		public string GetPresentableName() {
			string facebookName = GetFacebookName();
			if(facebookName != null) {
			}
			// Username first, else the Facebook name, else "Unknown": with no username and a
			// friend's name found, that name is given.
			return ((this.username == null) ? (this.GetFacebookName() == null ? "Unknown" : this.GetFacebookName()) : this.username);
		}
	}

	[Serializable]
	public class UserManager {
		public readonly User localUser;
		public readonly List<User> knownUsers = new List<User>();
		private readonly IUserProvider provider;

		public UserManager(IUserProvider provider) {
			this.provider = provider;
			localUser = this.provider.CreateUser();
		}

		public void ClearUser() {
			localUser.id = -1;
			localUser._username = null;
			localUser.email = null;
			localUser.facebookID = null;
			localUser.progress = new Progress();
		}

		public User GetUser(int id) {
			return knownUsers.Find((User item) => {
				return item.id == id;
			});
		}

		public void AddUser(User user) {
			// Users parsed without an id all have id -1 and so share one entry, each replacing the
			// last.
			User oldUser = this.GetUser(user.id);
			if(oldUser != null) {
				knownUsers.Remove(oldUser);
			}
			knownUsers.Add(user);
		}
	}

	public class UserProvider : IUserProvider {
		public User CreateUser() {
			return new User();
		}
	}
}
