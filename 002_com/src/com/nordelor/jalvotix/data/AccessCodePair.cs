using System;

namespace com.nordelor.jalvotix.data
{
	/// <summary>
	/// Summary description for AccessCodePair.
	/// </summary>
	public class AccessCodePair
	{
		/* Conference access code for the leader.  This code is used by control
		 * participants to join the conference and take control of it.  It is recommended
		 * that this access code be kept secret.
		 */
		private string accessCodeLeader = String.Empty;
		/* Conference access code for the participant.  This code is used by control
		 * participants to join the conference. 
		 */
		private string accessCodeParticipant = String.Empty ;
		private string deviceEmailList = null;

		public AccessCodePair()
		{
		}

		public AccessCodePair(string deviceEmailList)
		{
			this.deviceEmailList = deviceEmailList;
		}

		public AccessCodePair( string accessCodeLeader, string accessCodeParticipant)
		{
			this.accessCodeLeader = accessCodeLeader;
			this.accessCodeParticipant = accessCodeParticipant;
		}

		#region Properties
		public string AccessCodeLeader
		{
			get { return accessCodeLeader; }
		}

		public string AccessCodeParticipant
		{
			get { return accessCodeParticipant; }
		}

		public string DeviceEmailList
		{
			get { return deviceEmailList; }
			set { deviceEmailList = value; }
		}
		#endregion

		public bool IsPairComplete()
		{
			bool retValue = false;

			// Always true inside an instance method; the branches below decide the result.
			if(this != null)
			{
				// Null codes from the two-argument constructor compare unequal to Empty and count
				// as present.
				if(accessCodeLeader != String.Empty &&
					accessCodeParticipant != String.Empty)
				{
					retValue = true;
				}
				else if(!string.IsNullOrEmpty(deviceEmailList))
				{
					retValue = true;
				}
			}

			return retValue;
		}
	}
}
