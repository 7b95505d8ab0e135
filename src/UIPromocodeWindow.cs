/*
 * Dialog showing the promo code for the current planet. On open it shows a saved code for that
 * planet number if there is one. Without one, it shows a no-connection message when offline, or
 * else a placeholder plus a flag to request a code. Update sends that request once and, while
 * tracking, copies the controller's current code into the text every frame.
 */
using System.Linq;

using Game.Controllers;

using TMPro;

using UI.Core;

using UnityEngine;

public class UIPromocodeWindow : UIBaseDialogue
{
    public TMP_Text PromocodeText;

    private bool _promocodeDirty;
    private bool _trackControllerCode;

    private void Update()
    {
        if (_trackControllerCode)
        {
            // Shows "..." for as long as the controller holds no code.
            PromocodeText.text = PromocodesController.Instance.CurrentPromocode ?? "...";
        }

        if (!_promocodeDirty)
            return;

        // The flag is cleared before requesting, so one opening sends one request.
        _promocodeDirty = false;
        PromocodesController.Instance.RequestPromocode(code =>
        {
        });
    }

    protected override void VOpen(IUIElementProperties properties, bool instantly)
    {
        base.VOpen(properties, instantly);

        // Both flags are reset on each open, so tracking from an earlier opening stops when a
        // saved code or the offline message is shown.
        _promocodeDirty = false;
        _trackControllerCode = false;

        var list = UserDataController.Instance.SaveUserData.Progress.Promocodes;
        var planetNum = LevelController.Instance.CurrPlanetNum;

        var promocodeData = list.FirstOrDefault(c => c.PlanetNumber == planetNum);

        if (promocodeData != null)
        {
            PromocodeText.text = promocodeData.Code;
        }
        else
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                PromocodeText.text = "Cannot access" + System.Environment.NewLine +
                                      "(no internet connection)".SetColorTag("red");
            }
            else
            {
                PromocodeText.text = "...";

                _promocodeDirty = true;
                _trackControllerCode = true;
            }
        }
    }
}
