/*
 * Handles ID and password login. Awake registers inst, finds the fields and buttons, and blanks
 * the stored ID and PW in G50ServerModel._IDLogin. Start adds listeners so every edit copies the
 * field text into that model. The login button calls G50Network.DoEngineerLogin and then closes
 * the popup; the signup button calls an empty method.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G50
{
    public class Alert_IDLogin : MonoBehaviour
    {
        public static Alert_IDLogin inst;
        public InputField ID;
        public InputField PW;
        public Button DoSignup;
        public Button DoLogin;

        void Awake()
        {
            inst = this;
            AwakeSet();

            //預設
            G50ServerModel.inst._IDLogin.PW = string.Empty;
            // Only the model is cleared, not the fields. Text already in a field stays out of the
            // model until it is edited, because listeners are added later, in Start.
            G50ServerModel.inst._IDLogin.ID = string.Empty;
        }
        
        void Start()
        {
            BTN_Listener();
            DoListener();
        }

        void Update()
        {
        }

        void AwakeSet()
        {
            ID = transform.FindChild("ID/InputField").GetComponent<InputField>();
            PW = transform.FindChild("PW/InputField").GetComponent<InputField>();
            DoSignup = transform.FindChild("BTN_0").GetComponent<Button>();
            DoLogin = transform.FindChild("BTN_1").GetComponent<Button>();
        }

        void DoListener()
        {
            ID.onValueChange.AddListener
            (
                (string a) => 
                {
                    DoID(ID);
                }
            );

            PW.onValueChange.AddListener
            (
                (string a) => 
                {
                    DoPW(PW);
                }
            );
        }

        /// <summary>
        /// isSet picks the direction: false copies field to model, true copies model to field. Only
        /// the false path is used in this class.
        /// </summary>
        void DoPW(InputField input, bool isSet = false)
        {
            if (!isSet)
            {
                G50ServerModel.inst._IDLogin.PW = input.text;
            }
            else
            {
                input.text = G50ServerModel.inst._IDLogin.PW;
            }

        }

        void DoID(InputField input, bool isSet = false)
        {
            if (!isSet)
            {
                G50ServerModel.inst._IDLogin.ID = input.text;
            }
            else
            {
                input.text = G50ServerModel.inst._IDLogin.ID;
            }

        }

        void Signup()
        {
        }

        void DoCloseWindow()
        {
            // By this point the change listeners have already copied the latest field text into
            // G50ServerModel._IDLogin.
            G50Network.instance.DoEngineerLogin();
            Alert.inst.closeAlert();
        }


        void BTN_Listener()
        {
            DoLogin.onClick.AddListener(() => { DoCloseWindow(); });
            DoSignup.onClick.AddListener(() => { Signup(); });
        }
    }
}
