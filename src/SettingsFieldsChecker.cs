/*
 * Validates two form steps. For each step, it resets the warning icon and background of the
 * unchecked inputs. It then marks each checked input whose label is blank and adds one formatted
 * error per blank field to the message.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class SettingsFieldsChecker : MonoBehaviour
{
    public List<Transform> CheckedInputList1;
    public List<Transform> CheckedInputList1Burzh;
    public List<Transform> UncheckedInputList1;
    public List<Transform> CheckedInputList2;
    public List<Transform> CheckedInputList2Burzh;
    public List<Transform> UncheckedInputList2;

    /// <summary>
    /// Reused across calls and cleared at the start of each CheckStep, so the message holds only
    /// that call's errors.
    /// </summary>
    private readonly StringBuilder stringBuilder = new StringBuilder();

    public bool CheckStep1(out string errorMessage)
    {
        return CheckStep(CheckedInputList1, UncheckedInputList1, out errorMessage);
    }

    public bool CheckStep2(out string errorMessage)
    {
        return CheckStep(CheckedInputList2, UncheckedInputList2, out errorMessage);
    }

    private bool CheckStep(List<Transform> checkedInputList, List<Transform> uncheckedInputList, out string errorMessage)
    {
        bool result = true;

        stringBuilder.Length = 0;

        foreach (Transform input in uncheckedInputList)
        {
			var icon = input.Find("WarningIcon").gameObject.GetComponent<UISprite>();
			icon.enabled = false;

			var background = input.Find("Background").gameObject.GetComponent<UISprite>();
			background.spriteName = "textfields_anketa_normal";
        }

        foreach (Transform input in checkedInputList)
        {
			var icon = input.Find("WarningIcon").gameObject.GetComponent<UISprite>();
			var background = input.Find("Background").gameObject.GetComponent<UISprite>();
			// The field's display name comes from the localization key on its HiddenInputLabel
			// child and fills the Constants.FieldError format.
			var fieldLabelKey = input.Find("HiddenInputLabel").gameObject.GetComponent<UILocalize>().key;
			var fieldLabel = Localization.Get(fieldLabelKey, true);

			UILabel label = input.GetComponent<UILabel>();
            // Whitespace-only text counts as empty. Every blank field is flagged, not just the
            // first, and result stays false once any field fails.
            if (string.IsNullOrEmpty(label.text.Trim()))
            {
				icon.enabled = true;
				icon.spriteName = "edit_check_1";
				background.spriteName = "textfields_anketa_bad";
                stringBuilder.Append(string.Format(Constants.FieldError, fieldLabel));
                result = false;
            }
            else
            {
				icon.enabled = false;
				background.spriteName = "textfields_anketa_normal";
            }
        }

        // Empty when every field passes.
        errorMessage = stringBuilder.ToString();

        return result;
    }
}
