/*
 * Engineer login form. Awake clears the ID and password held in ServerModel.inst._IDLogin; Start
 * wires every edit of either field to copy its text there, so the model always holds what is
 * typed. The login button calls Network.inst.DoEngineerLogin and then empties the alert,
 * destroying the form.
 */
using UnityEngine;
using UnityEngine.UI;
namespace STRIPPER
{
    public class Alert_IDLogin : MonoBehaviour
    {
        public static Alert_IDLogin inst;

        public InputField ID;
        public InputField PW;

        public Button DoSignup;
        public Button DoLogin;

        private void Awake()
        {
            inst = this;
            AwakeSet();
            ServerModel.inst._IDLogin.PW = string.Empty;
            ServerModel.inst._IDLogin.ID = string.Empty;
        }
        private void Start()
        {
            BTN_Listener();
            DoListener();
        }
        private void Update()
        {

        }
        #region [[AwakeSet]]
        private void AwakeSet()
        {
            ID = (transform.FindChild("ID/InputField")).GetComponent<InputField>();
            PW = (transform.FindChild("PW/InputField")).GetComponent<InputField>();
            DoSignup = (transform.FindChild("BTN_0")).GetComponent<Button>();
            DoLogin = (transform.FindChild("BTN_1")).GetComponent<Button>();
        }

        void DoListener()
        {
            // The passed string is ignored; DoID and DoPW read input.text, which holds the same
            // value.
            ID.onValueChange.AddListener((string a) => { DoID(ID); });
            PW.onValueChange.AddListener((string a) => { DoPW(PW); });
        }
        /// <summary>
        /// isSet reverses the copy and writes the stored value back into the field.
        /// </summary>
        void DoPW(InputField input,bool isSet = false)
        {
            if(!isSet)
            {
                ServerModel.inst._IDLogin.PW = input.text;
            }else
            {
                input.text = ServerModel.inst._IDLogin.PW;
            }
        }
        void DoID(InputField input, bool isSet = false)
        {
            if (!isSet)
            {
                ServerModel.inst._IDLogin.ID = input.text;
            }
            else
            {
                input.text = ServerModel.inst._IDLogin.ID;
            }
        }
        void Signup()
        {

        }
        void DoCloseWindow()
        {
            // Login is triggered before AlertEmbed empties AlertParent, which destroys this form.
            Network.inst.DoEngineerLogin();
            Alert.inst.AlertEmbed(string.Empty, true, null, null, null, null, null, null, true);
        }
        void BTN_Listener()
        {
            
            DoLogin.onClick.AddListener(()=>{DoCloseWindow();});
            DoSignup.onClick.AddListener(()=>{Signup();});
        }
        #endregion
        #region [[Method]]
        #endregion
        #region [[Ani]]  
        #endregion

    }
}
