/*
 * Login dialog that binds a port field and an ID field to SPServerModel.inst in both directions.
 * In Awake, a field is filled from the model when the model already holds a non-empty value;
 * otherwise the field's current text is pushed into the model. From Start on, every edit is copied
 * back into the model. The login button asks SPNetwork for the engineer login and then closes the
 * alert. inst is set in Awake so other code can reach the live dialog.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G49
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
        // Use this for initialization
        void Start()
        {
            BTN_Listener();
            DoListener();
        }

        // Update is called once per frame
        void Update()
        {
        }

        /// <summary>
        /// When the stored port or ID is empty, the prefab's default field text becomes the model
        /// value instead.
        /// </summary>
        void AwakeSet()
        {
            Port = transform.FindChild("port/InputField").GetComponent<InputField>();
            ID = transform.FindChild("ID/InputField").GetComponent<InputField>();
            DoLogin = transform.FindChild("BTN_0").GetComponent<Button>();

            if (SPServerModel.inst.port.Length < 1)
            {
                DoPort(Port, false);
            }
            else
            {
                DoPort(Port, true);
            }
            if (SPServerModel.inst._IDLogin.ID.Length < 1)
            {
                DoID(ID, false);
            }
            else
            {
                DoID(ID, true);
            }
        }

        void DoListener()
        {
            Port.onValueChange.AddListener((a) =>
            {
                DoPort(Port, false);
            });
            ID.onValueChange.AddListener((a) =>
            {
                DoID(ID, false);
            });
        }

        /// <summary>
        /// isSet true copies model to field; false copies field to model. Listeners are attached
        /// only in Start, so the first sync from AwakeSet is not echoed back through onValueChange.
        /// </summary>
        void DoPort(InputField input, bool isSet = false)
        {
            if (!isSet)
            {
                SPServerModel.inst.port = input.text;
            }
            else
            {
                input.text = SPServerModel.inst.port;
            }
        }

        void DoID(InputField input, bool isSet = false)
        {
            if (!isSet)
            {
                SPServerModel.inst._IDLogin.ID = input.text;
            }
            else
            {
                input.text = SPServerModel.inst._IDLogin.ID;
            }
        }

        /// <summary>
        /// Login is requested before closing, using whatever values the field listeners last stored
        /// in the model.
        /// </summary>
        void DoCloseWindow()
        {
            SPNetwork.instance.DoEngineerLogin();
            Alert.inst.closeAlert();
        }
        void BTN_Listener()
        {
            DoLogin.onClick.AddListener(() =>
            {
				DoCloseWindow();
            });
        }
    }

}
