/*
 * Holds a push notification's developer payload and whether the notification was clicked. It is
 * built either from those two values directly or by reading the pushData and pushClicked keys from
 * a JSON object string.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalreLia.Utilities;

namespace ZalreLia
{
    public class PushNotificationData
    {
        private const string KEY_JSON_PUSH_DATA = "pushData";
        private const string KEY_JSON_PUSH_CLICKED = "pushClicked";
        private const string KEY_JSON_OPENED_FROM_PUSH = "isOpenedFromPush";

        private bool isPushMessageClicked;
        private string dataForDeveloper;

        internal PushNotificationData(string pushData, bool isPushMsgClicked)
        {
            isPushMessageClicked = isPushMsgClicked;
            dataForDeveloper = pushData;
        }

        internal PushNotificationData(string data)
        {
            // Null or empty input leaves both fields at their defaults: a null payload and false
            // for clicked.
            if (string.IsNullOrEmpty (data))
            { 
                return; 
            }
            // The cast assumes the JSON text is an object, and any missing key leaves its field at
            // the default.
            var pushDataDict = (Dictionary<string, object>)ZalreLia.Utilities.Json.Deserialize (data);

            if (pushDataDict.ContainsKey (KEY_JSON_PUSH_DATA)) {
                dataForDeveloper = (string)pushDataDict [KEY_JSON_PUSH_DATA];
            }
            if (pushDataDict.ContainsKey (KEY_JSON_PUSH_CLICKED)) 
            {
                isPushMessageClicked = (bool)pushDataDict [KEY_JSON_PUSH_CLICKED];
            }
        }
        public string DataForDeveloper {
            get 
            {
                return dataForDeveloper;
            }
        }
        public bool IsPusgMsgClicked {
            get 
            {
                return isPushMessageClicked;
            }
        }
    }
}
