/*
 * Handles the port and ID login. Awake registers inst and finds the fields. For each field, an
 * empty stored value is filled from the field's current text; otherwise the stored value is
 * written into the field. Start then adds change listeners that keep the model updated. The login
 * button calls G50Network.DoEngineerLogin and closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G50
{
    public class Alert_LoginBox : MonoBehaviour
    {
        public static Alert_LoginBox inst;
        public InputField Port;
        public InputField ID;
        public Button DoLogin;

        void Awake()
        {
            inst = this;
            AwakeSet();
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
            Port = transform.FindChild("port/InputField").GetComponent<InputField>();
            ID = transform.FindChild("ID/InputField").GetComponent<InputField>();
            DoLogin = transform.FindChild("BTN_0").GetComponent<Button>();

            // An empty stored port takes the field's prefab text; a stored port fills the field
            // instead. Setting text here triggers no copy back, because the listeners are only
            // added in Start.
            if (G50ServerModel.inst.port.Length < 1)
            {
                DoPort(Port);
            }
            else
            {
                DoPort(Port, true);
            }

            if (G50ServerModel.inst._IDLogin.ID.Length < 1)
            {
                DoID(ID);
            }
            else
            {
                DoID(ID, true);
            }
        }

        void DoListener()
        {
            Port.onValueChange.AddListener
            (
                (string a) => 
                {
                    DoPort(Port);
                }
            );

            ID.onValueChange.AddListener
            (
                (string a) => 
                {
                    DoID(ID);
                }
            );
        }

        /// <summary>
        /// isSet false copies field to model; true copies model to field.
        /// </summary>
        void DoPort(InputField input, bool isSet = false)
        {
            if (!isSet)
            {
                G50ServerModel.inst.port = input.text;
            }
            else
            {
                input.text = G50ServerModel.inst.port;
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

        void DoCloseWindow()
        {
            // The port and ID from the fields are already in G50ServerModel through the change
            // listeners or AwakeSet.
            G50Network.instance.DoEngineerLogin();
            Alert.inst.closeAlert();
        }

        void BTN_Listener()
        {
            DoLogin.onClick.AddListener(() => { DoCloseWindow(); });
        }
    }
}
