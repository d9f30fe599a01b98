/*
 * Drives an account panel with three modes: registering a new email account and binding it to the
 * current one, binding an existing account, and changing the bound account's password. Awake picks
 * the visible panel from the quick-login flag and the stored isBind value. Start hooks each
 * confirm button to a coroutine that validates the inputs, sends one WWW request and parses a JSON
 * reply. Successful calls write the result into Logic.Communicate.AccountInfo and PlayerPrefs,
 * which Awake reads the next time the panel opens, and then destroy the panel. Cancel buttons and
 * scene unload also destroy it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;
using LitJson;

public class BindAccount : MonoBehaviour
{
    public GameObject bindAccountUI;
    public GameObject regBindAccountUI;
    public GameObject modifyPwdUI;
    public CButton cancleBtn;
    public UIInput accountInput;
    public UIInput passwordInput;
    public UIInput confPasswordInput;
    public CButton confirmBtn;

    public UILabel confirmLab;

    public CButton bindCancelBtn;
    public CButton bindConfirmBtn;
    public UIInput bindAccountInput;

    public UIInput modifyPwdInput;
    public UIInput modifyNewPwdInput;
    public UIInput modifyNewPwdConfirmInput;
    public UILabel accountShow;

    public UILabel modifyConfirmLab;
    public CButton modifyPwdbtn;
    public CButton modifyCancelBtn;

    void Awake()
    {
        // When the user is not on a quick login, or isBind holds the string "true", only the
        // password panel is shown, with the bound account filled into the SystemNotice_12 format.
        // Otherwise the register-and-bind panel is shown. bindAccountUI starts hidden in both
        // cases.
        if (!LoginUI.isQuickLogin || "true".Equals(Logic.Communicate.AccountInfo.Query("isBind", string.Empty)))
        {
            regBindAccountUI.SetActive(false);
            bindAccountUI.SetActive(false);
            modifyPwdUI.SetActive(true);
			accountShow.text = string.Format(L.SystemNotice_12, Logic.Communicate.AccountInfo.Query("BindAccount", string.Empty));
        }
        else
        {
            regBindAccountUI.SetActive(true);
            bindAccountUI.SetActive(false);
            modifyPwdUI.SetActive(false);
        }
    }

    void Start()
    {
        // Each confirm click runs its coroutine through Coroutine.DispatchService, tied to that
        // mode's panel object. The callback given with it clears the gray state on the confirm
        // button's parent, the same object the coroutine tests with GrayCtr.IsGray before sending
        // anything.
        Scheduler.Call(() =>
        {
            confirmLab.text = L.SystemNotice_4;
            modifyConfirmLab.text = L.SystemNotice_11;
            cancleBtn.ClickHandler += ReturnGame;
            bindCancelBtn.ClickHandler += ReturnGame;
            confirmBtn.GetComponent<CButton>().ClickHandler += (sender) =>
            {
                Coroutine.DispatchService(onRegAndBindAccount(), regBindAccountUI, () =>
                {
                    GameObject button = confirmBtn.transform.parent.gameObject;
                    GrayCtr.StopGray(button);
                });
            };
            bindConfirmBtn.GetComponent<CButton>().ClickHandler += (sender) =>
           {
               Coroutine.DispatchService(onBindAccount(), bindAccountUI, () =>
               {
                   GameObject button = bindConfirmBtn.transform.parent.gameObject;
                   GrayCtr.StopGray(button);
               });
           };
            modifyPwdbtn.ClickHandler += (sender) =>
            {
                Coroutine.DispatchService(onModifyPwd(), modifyPwdUI, () =>
                {
                    GameObject button = modifyPwdbtn.transform.parent.gameObject;
                    GrayCtr.StopGray(button);
                });
            };
            modifyCancelBtn.ClickHandler += ReturnGame;
            // This handler is never removed, so it may run after ReturnGame or a successful
            // request has already destroyed this object. The this != null test uses Unity's
            // overloaded equality, which reports a destroyed component as null, so Destroy is
            // skipped then.
            SceneM.eventUnload += (scene) =>
            {
                if (this != null)
                {
                    GameObject.Destroy(gameObject);
                }
            };
        });
    }

    void ReturnGame(GameObject sender)
    {
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// 注册并绑定
    /// </summary>
    /// <returns></returns>
    IEnumerator onRegAndBindAccount()
    {
        string account = accountInput.text.Trim();
        string password = passwordInput.text.Trim();
        string confPassword = confPasswordInput.text.Trim();
        if (account == string.Empty)
        {
            App.alart.Show(L.LOGIN_INPUT_ACCOUNT_ERR);
            yield break;
        }
        if (account.Length < 6 || account.Length > 23)
        {
            App.alart.Show(L.LOGIN_INPUT_ACCOUNT_ERR2);
            yield break;
        }
        Regex mail_check = new Regex(@"^([a-zA-Z0-9_\.\-])+\@(([a-zA-Z0-9\-])+\.)+([a-zA-Z0-9]{2,4})+$");
        if (!mail_check.IsMatch(account))
        {
            App.alart.Show(L.REGISTER_ACCOUNT_FORMAT_ERR);
            yield break;
        }
        // The gray check comes after the account checks, so account errors are still alerted while
        // the button is gray.
        GameObject button = confirmBtn.transform.parent.gameObject;
        if (GrayCtr.IsGray(button))
        {//是否禁用状态
            yield break;
        }
        if (password == string.Empty)
        {
            App.alart.Show(L.LOGIN_INPUT_PASSWORD_ERR);
            yield break;
        }
        // Passwords must be 6 to 16 characters, and the confirmation must equal the password after
        // both are trimmed.
        if (password.Length < 6 || password.Length > 16)
        {
            App.alart.Show(L.LOGIN_INPUT_PASSWORD_ERR3);
            yield break;
        }
        if (confPassword == string.Empty)
        {
            App.alart.Show(L.LOGIN_INPUT_PASSWORD_ERR2);
            yield break;
        }
        if (confPassword != password)
        {
            App.alart.Show(L.LOGIN_INPUT_PASSWORD_SAME);
            yield break;
        }
        // '@' is swapped for '#' before hashing and sending, and swapped back when the account is
        // stored. The hash is md5 of a fixed prefix, the lowercased '#' form of the account and
        // md5 of the password, so equal passwords give different hashes for different accounts.
        // onModifyPwd builds its hashes the same way.
        account = account.Replace("@", "#");
        string url = Logic.LocalConfigM.GetConfigValue("BindAccountURL");
        string pwdMD5 = Logic.WebUrlM.md5("PASSWORD_SALT_PLACEHOLDER" + account.ToLower() + Logic.WebUrlM.md5(password));
        // BindAccountURL is a format string: {0} is the current account from AccountInfo, {1} the
        // escaped new account, {2} the hash, {3} LoginUtil.platform and {4} the server ID.
        WWW www = new WWW(
            string.Format(
            url,
            Logic.Communicate.AccountInfo.Query("account", string.Empty),
            WWW.EscapeURL(account),
            pwdMD5,
            LoginUtil.platform,
            Logic.ME.serverID.ToString()));
        Debug.Log(url);
        // WWW is polled once per frame until it is done. If it reports an error, nothing is shown
        // and the panel stays open for another try.
        while (!www.isDone)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(www.error))
        {
            JsonReader jr = new JsonReader(www.text.Trim());
            JsonData data = JsonMapper.ToObject(jr);
            Debug.Log(data.ToString());
            // A result of "fail" shows the server's msg. Any other result counts as success: the
            // account is marked bound, the '@' form is stored as BindAccount and in PlayerPrefs,
            // the '#' form goes to DataAnalyzeSupport, and the panel closes.
            if ("fail".Equals(data["result"].ToString()))
            {
                App.alart.Show(data["msg"].ToString());
            }
            else
            {
                App.alart.Show(L.BIND_SUCCEED);
                Logic.Communicate.AccountInfo.Set("isBind", "true");
                Logic.Communicate.AccountInfo.Set("BindAccount", account.Replace("#", "@").Trim());
                PlayerPrefs.SetString("account", account.Replace("#", "@").Trim());
                DataAnalyzeSupport.OnRegisterOK(account);
                GameObject.Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// 绑定已有帐号
    /// </summary>
    /// <returns></returns>
    IEnumerator onBindAccount()
    {
        // This path checks gray state first, then accepts 6 to 64 characters with no email check,
        // and sends the current and entered accounts, both URL-escaped.
        GameObject button = bindConfirmBtn.transform.parent.gameObject;
        if (GrayCtr.IsGray(button))
        {//是否禁用状态
            yield break;
        }
        string account = bindAccountInput.text.Trim();
        if (account == string.Empty)
        {
            App.alart.Show(L.LOGIN_INPUT_ACCOUNT_ERR);
            yield break;
        }
        if (account.Length < 6 || account.Length > 64)
        {
            App.alart.Show(L.LOGIN_INPUT_ACCOUNT_ERR2);
            yield break;
        }
        WWW www = new WWW(
            string.Format(
            "http://accounts.example/3rd/bind_user.php?type=2&account={0}&bind_user={1}",
            WWW.EscapeURL(Logic.Communicate.AccountInfo.Query("account", string.Empty)),
            WWW.EscapeURL(account)));
        while (!www.isDone)
        {
            yield return null;
        }

        if (string.IsNullOrEmpty(www.error))
        {
            JsonReader jr = new JsonReader(www.text.Trim());
            JsonData data = JsonMapper.ToObject(jr);
            Debug.Log(data.ToString());
            // Here ret equal to "0" is the failure case that shows msg, and any other ret is
            // success. This path only closes the panel; it does not update isBind, BindAccount or
            // PlayerPrefs.
            if ("0".Equals(data["ret"].ToString()))
            {
                App.alart.Show(data["msg"].ToString());
            }
            else
            {
                App.alart.Show(L.BIND_SUCCEED);
                GameObject.Destroy(gameObject);
            }
        }

    }

    /// <summary>
    /// 修改密码
    /// </summary>
    /// <returns></returns>
    IEnumerator onModifyPwd()
    {
        // The account comes from the stored BindAccount rather than from an input; an empty stored
        // value shows LOGIN_INPUT_ACCOUNT_ERR and stops.
        string account = Logic.Communicate.AccountInfo.Query("BindAccount", string.Empty);
        string oldPassword = modifyPwdInput.text.Trim();
        string newPassword = modifyNewPwdInput.text.Trim();
        string confNewPassword = modifyNewPwdConfirmInput.text.Trim();
        GameObject button = modifyPwdbtn.transform.parent.gameObject;
        if (GrayCtr.IsGray(button))
        {//是否禁用状态
            yield break;
        }
        if (account == string.Empty)
        {
            App.alart.Show(L.LOGIN_INPUT_ACCOUNT_ERR);
            yield break;
        }
        if (account.Length < 6 || account.Length > 23)
        {
            App.alart.Show(L.LOGIN_INPUT_ACCOUNT_ERR2);
            yield break;
        }
        // The new password follows the same 6 to 16 rule and must equal its confirmation.
        if (newPassword == string.Empty)
        {
            App.alart.Show(L.LOGIN_INPUT_PASSWORD_ERR5);
            yield break;
        }
        if (newPassword.Length < 6 || newPassword.Length > 16)
        {
            App.alart.Show(L.LOGIN_INPUT_PASSWORD_ERR3);
            yield break;
        }
        if (confNewPassword == string.Empty)
        {
            App.alart.Show(L.LOGIN_INPUT_PASSWORD_ERR6);
            yield break;
        }
        if (confNewPassword != newPassword)
        {
            App.alart.Show(L.LOGIN_INPUT_PASSWORD_SAME);
            yield break;
        }
        account = account.Replace("@", "#");
        string url = Logic.LocalConfigM.GetConfigValue("ModifyPwdURL");
        // ModifyPwdURL takes {0} the escaped '#' account, {1} the old hash and {2} the new hash.
        string oldpwdMD5 = Logic.WebUrlM.md5("PASSWORD_SALT_PLACEHOLDER" + account.ToLower() + Logic.WebUrlM.md5(oldPassword));
        string newpwdMD5 = Logic.WebUrlM.md5("PASSWORD_SALT_PLACEHOLDER" + account.ToLower() + Logic.WebUrlM.md5(newPassword));
        WWW www = new WWW(
            string.Format(
            url,
            WWW.EscapeURL(account),
            oldpwdMD5,
            newpwdMD5));
        Debug.Log(url);
        while (!www.isDone)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(www.error))
        {
            JsonReader jr = new JsonReader(www.text.Trim());
            JsonData data = JsonMapper.ToObject(jr);
            Debug.Log(data.ToString());
            // The server's msg is shown on both outcomes. On success, isBind is set and the '@'
            // form of the account is saved to PlayerPrefs before the panel closes.
            if ("fail".Equals(data["result"].ToString()))
            {
                App.alart.Show(data["msg"].ToString());
            }
            else
            {
                App.alart.Show(data["msg"].ToString());
                Logic.Communicate.AccountInfo.Set("isBind", "true");
                PlayerPrefs.SetString("account", account.Trim().Replace("#", "@"));
                GameObject.Destroy(gameObject);
            }
        }
    }

    void Update()
    {
        // Every frame the three register inputs are trimmed, so leading and trailing spaces never
        // stay in them. Tab moves focus from account to password to confirm and back to account.
        // If none of the three is selected, Tab does nothing.
        Scheduler.Call(() =>
        {
            accountInput.text = accountInput.text.Trim();
            passwordInput.text = passwordInput.text.Trim();
            confPasswordInput.text = confPasswordInput.text.Trim();
            if (Input.GetKeyDown(KeyCode.Tab))
            {
                if (accountInput.selected)
                {
                    accountInput.selected = false;
                    passwordInput.selected = true;
                    confPasswordInput.selected = false;
                }
                else if (passwordInput.selected)
                {
                    accountInput.selected = false;
                    passwordInput.selected = false;
                    confPasswordInput.selected = true;
                }
                else if (confPasswordInput.selected)
                {
                    accountInput.selected = true;
                    passwordInput.selected = false;
                    confPasswordInput.selected = false;
                }
            }
        });
    }
}
