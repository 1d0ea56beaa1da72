/*
 * Runs gift code redemption through a lazily created singleton that persists across scenes. It
 * holds the keypad frame, sends the entered code to a remote service and writes the outcome into
 * the input controller's notice. Callers set up GiftCodeData with initParams and the frame with
 * initGUI first, because checkGiftCode and the result handler use the frame without a null check.
 * Requests are spaced at least three seconds apart. GiftCodeResult parses the reply into a status
 * and an operation code, and an optional callback can add text to the notice.
 */
using System;
using System.Collections;
using UnityEngine;

namespace com.dev.util.giftcode
{
    public class GiftCodeManager : MonoBehaviour
    {
        /// <summary>
        /// The string the callback returns is appended below the status message in the notice.
        /// </summary>
        public delegate string GIFT_CODE_CALLBACK(GiftCodeResult result);
        private static GiftCodeManager instance;
        /// <summary>
        /// Both flags are static, so every caller shares them; drawing happens only when both are
        /// true.
        /// </summary>
        private static bool isInit = false, isVisible = true;

        private static GiftCodeFrame giftCodeFrame;
        private static GIFT_CODE_CALLBACK giftCodeCallback;

        /// <summary>
        /// Starting at -3 lets the first request pass even at time zero, because 0 - (-3) equals
        /// the three-second limit exactly.
        /// </summary>
        private float lastRequest = -3;

        public static GiftCodeManager Instance
        {
            get
            {
                // Creates a host object on first access; Awake then keeps that object alive across
                // scene loads.
                if (instance == null)
                {
                    GameObject obj = new GameObject("GiftCodeManager");
                    instance = obj.AddComponent<GiftCodeManager>();
                }
                return instance;
            }
        }

        public static bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                isVisible = value;
            }
        }

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        private void Update()
        {
            // Escape hides the frame; only the IsVisible setter turns it back on.
            if (Input.GetKeyUp(KeyCode.Escape))
                isVisible = false;
        }

        public static void initParams(GiftCodeData.SCREEN_ORIENTATION orientation, int id)
        {
            GiftCodeData.init(orientation, id);
        }

        public static void initGUI(GiftCodeResourcesManager resourcesManager)
        {
            if (resourcesManager != null)
            {
                giftCodeFrame = new GiftCodeFrame(resourcesManager);
                isInit = true;
            }
        }

        public static void bindCallback(GIFT_CODE_CALLBACK callback)
        {
            giftCodeCallback = callback;
        }

        public static void drawGiftCodeGUI()
        {
            // Must be called from an OnGUI pass, because the frame draws with GUI calls.
            if (isVisible && isInit)
                giftCodeFrame.draw();
        }

        public void checkGiftCode(string giftCode)
        {
            // Uses real time since startup, so the limit ignores time scale; for example, a second
            // call 1.5 seconds after the last one only sets the wait notice.
            if (Time.realtimeSinceStartup - lastRequest >= 3f)
            {
                lastRequest = Time.realtimeSinceStartup;
                StartCoroutine(checkGiftCodeOnline(giftCode));
            }
            else
                giftCodeFrame.giftCodeInputController.notice = "Error: you enter giftcode too fast\n" +
                                                              "You have to wait at least " +
                                                              3f + " seconds";
        }

        private IEnumerator checkGiftCodeOnline(string code)
        {
            WWWForm form = new WWWForm();
            form.AddField("game_id", GiftCodeData.gameID);
            form.AddField("gift_code", code);
            string time = DateTime.Now.Ticks.ToString();
            form.AddField("time_stamp", time);
            // The hash input is the timestamp, the game ID, the code and a fixed suffix, joined in
            // that order.
            form.AddField("hash", GiftCodeData.sha256(time + GiftCodeData.gameID + code + "YOUR_HASH_SALT"));
            GiftCodeData.logDebug("Sending request...");
            WWW www = new WWW("https://giftcode.example/gift_code_controller/process_giftcode.php", form);
            // Suspends the coroutine until the request finishes, then passes the error and the
            // body to the result handler.
            yield return www;
            postProcessResult(www.error, www.text);
        }

        private void postProcessResult(string error, string text)
        {
            // A transport error takes priority; otherwise a blank or whitespace-only body counts
            // as an empty response.
            if (error != null)
            {
                GiftCodeData.logDebug("Error: " + error);
                giftCodeFrame.giftCodeInputController.notice = "Error: " + error;
            }
            else
            if (text != null && text.Trim() != string.Empty)
            {
                GiftCodeData.logDebug("Result: " + text);
                GiftCodeResult result = new GiftCodeResult(text);
                // Starting with a newline puts any callback text on its own line below the status
                // message.
                string notice = "\n";
                //process gift code
                if (giftCodeCallback != null)
                    notice += giftCodeCallback(result);
                giftCodeFrame.giftCodeInputController.notice = result.getStatusMessage() + notice;
            }
            else
            {
                GiftCodeData.logDebug("Error: response is empty");
                giftCodeFrame.giftCodeInputController.notice = "Error: response is empty";
            }
        }
    }

    public class GiftCodeResult
    {
        private enum STATUS_CODE : int { 
                        SUCCESS = 0, 
                        WRONG_GIFT_CODE = 1,
                        SERVER_ERROR = 2,
                        REQUEST_INVALID = 3,
                        REQUEST_BAD_FORMAT = 4,
                        RESPONSE_BAD_FORMAT = 5
        };
        public int opCode, statusCode;
        /// <summary>
        /// Expects text in the form "status;opcode": "0;5" gives status 0 and opcode 5. Text with
        /// no semicolon makes IndexOf return -1, so the status substring throws and the result
        /// becomes opcode -1 with RESPONSE_BAD_FORMAT. Parts that are not numbers end the same way.
        /// </summary>
        public GiftCodeResult(string text)
        {
            int splitIndex = text.IndexOf(';');
            try
            {
                opCode = int.Parse(text.Substring(splitIndex + 1, text.Length - splitIndex - 1));
                statusCode = int.Parse(text.Substring(0, splitIndex));
            }
            catch (Exception e)
            {
                GiftCodeData.logDebug(e.ToString());
                opCode = -1;
                statusCode = (int)STATUS_CODE.RESPONSE_BAD_FORMAT;
            }
            
        }

        public bool isSuccess()
        {
            return statusCode == (int)STATUS_CODE.SUCCESS;
        }

        public string getStatusMessage()
        {
            string message = string.Empty;
            switch (statusCode)
            {
                case (int)STATUS_CODE.SUCCESS:
                    message = "Result: successful";
                    break;
                case (int)STATUS_CODE.WRONG_GIFT_CODE:
                    message = "Result: gift code is wrong";
                    break;
                case (int)STATUS_CODE.SERVER_ERROR:
                    message = "Result: internal server error";
                    break;
                case (int)STATUS_CODE.REQUEST_INVALID:
                    message = "Result: invalid request";
                    break;
                case (int)STATUS_CODE.REQUEST_BAD_FORMAT:
                    message = "Result: request is in bad format";
                    break;
                case (int)STATUS_CODE.RESPONSE_BAD_FORMAT:
                    message = "Result: response is in bad format";
                    break;
                default:
                    message = "Result: unknown error has occurs";
                    break;
            }
            return message;
        }

        public override string ToString()
        {
            return "Status: " + statusCode + ", OpCode: " + opCode;
        }
    }
}
