/*
 * Carries numbered notifications from the SDK to an application through one delegate field. The
 * application assigns a VideoWallAPPEventHandler to videoWallAPPEvent. Each sendEvent call wraps a
 * number and an optional message in a VWEvent and calls that handler synchronously on the caller's
 * thread. Because the handler is a public field rather than an event, assigning it with = replaces
 * any handler already there. The Notification codes fall into ranges: command states 0 to 11,
 * errors from 1000, connection and sync status from 2000, and discovery and hardware from 3000.
 */
using System;
using System.Windows;

namespace VWSDK {
    public class VWEvent : EventArgs
    {
        /// <summary>
        /// The int given to sendEvent, normally a Notification constant, though nothing limits it
        /// to that set.
        /// </summary>
        public int evtNo;
        /// <summary>
        /// The one-argument sendEvent sets this to an empty string.
        /// </summary>
        public string evtMsg;

        public VWEvent(int eventNo, string eventMsg)
        {
            evtNo = eventNo;
            evtMsg = eventMsg;
        }
    }
    public class Event
    {
        //handler the APP assigns to receive events
        public VideoWallAPPEventHandler videoWallAPPEvent;

        public Event()
        {
            // empty
        }

        //////////////////////////////////////////////////////////////////////
        // The following event.* will be used by APP to subscribe event.
        //            Event.Notification.SMIVW_EVENT_SERVER_CONNECT
        //            Event.Notification.SMIVW_EVENT_SERVER_DISCONNECT
        //            Event.Notification.SMIVW_EVENT_SERVER_CONNECT_ERROR
        //            Event.Notification.SMIVW_EVENT_PANEL_CONNECT
        //            Event.Notification.SMIVW_EVENT_PANEL_DISCONNECT
        /////////////////////////////////////////////////////////////////////

        public void sendEvent(int number)
        {
            // Nothing is sent until the APP assigns a handler.
            videoWallAPPEvent?.Invoke(this, new VWEvent(number, ""));
        }

        /// <summary>
        /// Passes msg through unchanged, so a null msg reaches the handler as null rather than as
        /// the empty string the other overload supplies.
        /// </summary>
        public void sendEvent(int number, string msg)
        {
            videoWallAPPEvent?.Invoke(this, new VWEvent(number, msg));
        }

        /// <summary>
        /// A struct used only to group constants, so handlers test e.evtNo against plain ints
        /// rather than an enum and can receive numbers outside this list.
        /// </summary>
        public struct Notification
        {
            public const int CREATE = 0;
            public const int OPEN = 1;
            public const int CLOSE = 2;
            public const int START = 3;
            public const int PAUSE = 4;
            public const int STOP = 5;
            public const int PWR_ON = 6;
            public const int PWR_OFF = 7;
            public const int AUD_ON = 8;
            public const int AUD_OFF = 9;
            public const int AUTO_START_ON = 10;
            public const int AUTO_START_OFF = 11;

            /// <summary>
            /// Codes from 1000 report failed or ignored commands rather than state changes.
            /// </summary>
            public const int CMD_ERROR = 1000;
            public const int CMD_IGNOR = 1001;
            public const int SET_MODE_ERROR = 1002;
            public const int DRIVER_CRASH = 1003;

            public const int SMIVW_EVENT_SERVER_CONNECT = 2000;
            public const int SMIVW_EVENT_SERVER_DISCONNECT = 2001;
            public const int SMIVW_EVENT_SERVER_CONNECT_ERROR = 2002;
            /// <summary>
            /// There is no 2003 code between SERVER_CONNECT_ERROR and PANEL_CONNECT.
            /// </summary>
            public const int SMIVW_EVENT_PANEL_CONNECT = 2004;
            public const int SMIVW_EVENT_PANEL_DISCONNECT = 2005;
            public const int SMIVW_EVENT_DEVICE_OFFLINE = 2006;
            public const int SMIVW_EVENT_DEVICE_NORMAL = 2007;
            public const int SMIVW_EVENT_DEVICE_ERROR = 2008;
            public const int SMIVW_EVENT_DEVICE_DISCONNECT = 2009;
            public const int SMIVW_EVENT_KEY_OFFLINE = 2010;
            public const int SMIVW_EVENT_KEY_MATCH = 2011;
            public const int SMIVW_EVENT_KEY_NOT_MATCH = 2012;
            public const int SMIVW_EVENT_SERVER_REGISTER = 2013;
            public const int SMIVW_EVENT_SERVER_UNREGISTER = 2014;
            public const int SMIVW_EVENT_VWCFG_NOTSYNCED = 2100;
            public const int SMIVW_EVENT_NOTIFY_UI_UPDATE_VWCFG = 2101;
            public const int SMIVW_EVENT_CLIENT_SERVER_SYNC_START = 2102;
            public const int SMIVW_EVENT_CLIENT_SERVER_SYNC_END = 2103;
            public const int SMIVW_EVENT_DEVICE_DATABASE_UPDATE = 2104;
            public const int SMIVW_EVENT_UPDATE_STATE = 2200;

            public const int SMIVW_EVENT_FIND_NEW_SERVER = 3000;

            //for app update
            public const int SMIVW_EVENT_HW_POWER = 3100;
        };

        // declare delegate for event handling.
        public delegate void VideoWallAPPEventHandler(object sender, VWEvent e);
    }
}
