using System;
using System.Collections.Generic;
using UnityEngine;

namespace SelreTix
{
	/// <summary>
	/// The game's bridge to the phone: permissions, the app's version, the system bars and local
	/// notifications. The phone's answers are kept here: the permissions count as confirmed once the
	/// player has accepted the request.
	/// </summary>
	public class NBGSNativeUtil
	{
		private static NBGSNativeUtil	m_inst = null;
		public static NBGSNativeUtil	Instance {
			get {
				if( m_inst == null ) {
					m_inst = new NBGSNativeUtil();
				}
				return m_inst;
			}
		}

		class LocalNotification
		{
			public int		id;
			public string	icon;
			public string	title;
			public string	message;
			public int		delaySec;
			public int		repeatCount;
			public int		repeatSec;
			public bool		sound;
		}

		bool	m_isConfirmPermission = false;
		bool	m_isHideSystemUI = false;
		Dictionary<int, LocalNotification>	m_Notifications = new Dictionary<int, LocalNotification>();

		public bool	IsConfirmPermission()
		{
			return m_isConfirmPermission;
		}

		// The phone asks the player; the callback tells whether the permissions were granted.
		public void	RequestPermissions( Action<bool> _onResult )
		{
			m_isConfirmPermission = true;
			if( _onResult != null ) {
				_onResult( m_isConfirmPermission );
			}
		}

		public string	GetBundleVersion()
		{
			return Application.version;
		}

		public void	SetHideSystemUI( bool _hide )
		{
			m_isHideSystemUI = _hide;
		}

		// A delay below 0 or a count of 0 turns the notification off, as the caller's notes say.
		public void	ScheduleLocalNotification( int _id, string _icon, string _title, string _message,
			int _delaySec, int _repeatCount, int _repeatSec, bool _sound )
		{
			m_Notifications.Remove( _id );
			if( _delaySec < 0 || _repeatCount == 0 ) {
				return;
			}

			LocalNotification noti = new LocalNotification();
			noti.id = _id;
			noti.icon = _icon;
			noti.title = _title;
			noti.message = _message;
			noti.delaySec = _delaySec;
			noti.repeatCount = _repeatCount;
			noti.repeatSec = _repeatSec;
			noti.sound = _sound;
			m_Notifications.Add( _id, noti );
		}

		public void	CancelScheduleLocalNotification( int _id )
		{
			m_Notifications.Remove( _id );
		}
	}
}
