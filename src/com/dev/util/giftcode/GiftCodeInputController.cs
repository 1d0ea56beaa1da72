/*
 * Drives an IMGUI keypad for entering a nine-digit gift code: ten digit buttons and a backspace
 * edit a fixed buffer, and draw renders the text box, a notice line, the buttons and the entered
 * digits. The buffer fills left to right and empties right to left, so the entered digits always
 * form a prefix and -1 marks every free place after it. draw must run inside an OnGUI pass because
 * it uses GUI calls. getGiftCode yields a code only once all nine places are filled.
 */
using System.Text;
using UnityEngine;

namespace com.dev.util.giftcode
{
    public class GiftCodeInputController
    {
        private GiftCodeResourcesManager resources;
        private ImageButton[] keypad;
        private ImageButton backspace;
        /// <summary>
        /// Nine places, each holding a digit from 0 to 9, or -1 when empty.
        /// </summary>
        private int[] giftCodeInput;

        private Rect textbox;
        private Rect[] numberRect;
        private Rect noticeRect;

        /// <summary>
        /// Set by the manager to request results and shown under the text box.
        /// </summary>
        public string notice = string.Empty;
        private int fontSize;

        public GiftCodeInputController(GiftCodeResourcesManager resourcesManager)
        {
            resources = resourcesManager;
            //init button
            backspace = new ImageButton(resources.backspace.normal, resources.backspace.pressed,
                new Rect(395, 30, 64, 64));
            backspace.onClick = backspaceOnclick;
            keypad = new ImageButton[10];
            for (int i = 0; i < keypad.Length; i++)
            {
                // Two rows of five keys spaced 75 pixels apart; for example, key 7 lands at x = 20
                // + 2*75 = 170 and y = 150 + 1*75 = 225.
                keypad[i] = new ImageButton(resources.keypad[i].normal, resources.keypad[i].pressed,
                    new Rect(20 + (i % 5) * 75, 150 + (i / 5) * 75, 64, 64));
            }
            keypad[0].onClick = keypad0_Onclick;
            keypad[1].onClick = keypad1_Onclick;
            keypad[2].onClick = keypad2_Onclick;
            keypad[3].onClick = keypad3_Onclick;
            keypad[4].onClick = keypad4_Onclick;
            keypad[5].onClick = keypad5_Onclick;
            keypad[6].onClick = keypad6_Onclick;
            keypad[7].onClick = keypad7_Onclick;
            keypad[8].onClick = keypad8_Onclick;
            keypad[9].onClick = keypad9_Onclick;

            //init gift code input
            giftCodeInput = new int[9];
            for (int i = 0; i < giftCodeInput.Length; i++)
                giftCodeInput[i] = -1;
            textbox = new Rect(20, 30, 370, 63);
            numberRect = new Rect[9];
            for (int i = 0; i < numberRect.Length; i++)
            {
                // Digits are 30 pixels apart, with an extra 30 after every third, which groups the
                // code as 3-3-3; for example, place 4 sits at x = 30 + 120 + 30 = 180.
                numberRect[i] = new Rect(30 + i * 30 + (i / 3) * 30, 38, 48, 48);
            }

            noticeRect = new Rect(20, 92, 440, 55);
            
        }

        public void draw()
        {
            GUI.DrawTexture(textbox, resources.textbox);
            // The shared label font size is saved and then restored, so the larger notice font
            // does not carry over into other GUI drawing.
            fontSize = GUI.skin.label.fontSize;
            GUI.skin.label.fontSize = 20;
            GUI.Label(noticeRect, notice);
            GUI.skin.label.fontSize = fontSize;
            backspace.draw();
            for (int i = 0; i < keypad.Length; i++)
                keypad[i].draw();
            // Stops at the first empty place, which relies on the entered digits always forming a
            // prefix.
            for (int i = 0; i < giftCodeInput.Length; i++)
                if (giftCodeInput[i] != -1)
                    GUI.DrawTexture(numberRect[i], resources.numberTexture[giftCodeInput[i]]);
                else
                    break;
        }

        private void keypadOnclick(int number)
        {
            // Writes into the first empty place; once all nine places are filled, further presses
            // are ignored.
            for (int i = 0; i < giftCodeInput.Length; i++)
                if (giftCodeInput[i] == -1)
                {
                    giftCodeInput[i] = number;
                    return;
                }
        }

        public string getGiftCode()
        {
            StringBuilder giftCode = new StringBuilder();
            // Any empty place makes the whole result empty, so a partial code is never returned;
            // for example, entering only 1, 2, 3 gives an empty string.
            for (int i = 0; i < giftCodeInput.Length; i++)
                if (giftCodeInput[i] != -1)
                    giftCode.Append(giftCodeInput[i]);
                else
                    return string.Empty;
            return giftCode.ToString();
        }

        public void clearAllInput()
        {
            for (int i = 0; i < giftCodeInput.Length; i++)
                giftCodeInput[i] = -1;
        }

        public bool isInputClear()
        {
            for (int i = 0; i < giftCodeInput.Length; i++)
                if (giftCodeInput[i] != -1)
                    return false;
            return true;
        }

        //a section of event onclick
        public void keypad0_Onclick()
        {
            keypadOnclick(0);
        }

        public void keypad1_Onclick()
        {
            keypadOnclick(1);
        }

        public void keypad2_Onclick()
        {
            keypadOnclick(2);
        }

        public void keypad3_Onclick()
        {
            keypadOnclick(3);
        }

        public void keypad4_Onclick()
        {
            keypadOnclick(4);
        }

        public void keypad5_Onclick()
        {
            keypadOnclick(5);
        }

        public void keypad6_Onclick()
        {
            keypadOnclick(6);
        }

        public void keypad7_Onclick()
        {
            keypadOnclick(7);
        }

        public void keypad8_Onclick()
        {
            keypadOnclick(8);
        }

        public void keypad9_Onclick()
        {
            keypadOnclick(9);
        }

        public void backspaceOnclick()
        {
            // Scans from the end to clear the last entered digit; it does nothing when the buffer
            // is already empty.
            for (int i = giftCodeInput.Length - 1; i > -1; i--)
                if (giftCodeInput[i] != -1)
                {
                    giftCodeInput[i] = -1;
                    return;
                }
        }
    }
}
