using System;
using System.Collections.Generic;
using Server.Response.User;
using Server.http.impl;
using Slots.Server;
using UnityEngine;

/// <summary>
/// A bonus as its popup shows it, built from one item of bonus_all_info.json: sys name, payment
/// type, sum, game-hall flag, background image and the controls of each popup section. Each
/// section lists variants; the popup picks one index for all of them.
/// </summary>
public class BonusItemInfo
{
    private static readonly System.Random Random = new System.Random();

    private readonly BonusInfoItem item;

    /// <summary>
    /// Starts downloading the popup's background image, which Image holds once it has arrived.
    /// </summary>
    public BonusItemInfo(BonusInfoItem item)
    {
        this.item = item;
        LoadImage();
    }

    /// <summary>
    /// The popup's background; null until the download has finished, or when it failed.
    /// </summary>
    public Texture Image { get; set; }

    public string GetSysName()
    {
        return item.SysName;
    }

    /// <summary>
    /// The cashier payment type the bonus leads to: "cc", "qiwi" or "mk"; empty when not given.
    /// </summary>
    public string GetPaymentType()
    {
        return item.PaymentType ?? string.Empty;
    }

    public int GetBonusSum()
    {
        return item.Sum;
    }

    /// <summary>
    /// True for a bonus taken in the game hall rather than through the cashier.
    /// </summary>
    public bool IsGameHall()
    {
        return item.GameHall;
    }

    /// <summary>
    /// A random variant index, below the largest number of variants of the text sections.
    /// </summary>
    public int GetRandomIndex()
    {
        int count = 0;
        foreach (BonusPopupSections section in new[] { BonusPopupSections.Header, BonusPopupSections.MainText,
            BonusPopupSections.CentralText, BonusPopupSections.AdditionalText, BonusPopupSections.AdditionalSecondText })
        {
            List<BonusPopupControl> controls = GetControls(section);
            if (controls != null)
            {
                count = Math.Max(count, controls.Count);
            }
        }
        return count == 0 ? 0 : Random.Next(count);
    }

    /// <summary>
    /// The section's control at the variant index; the section's last variant when it has fewer,
    /// and an empty control (no text, prefab size and layout) when the section has none.
    /// </summary>
    public BonusPopupControl GetPopupControl(BonusPopupSections section, int index)
    {
        List<BonusPopupControl> controls = GetControls(section);
        if (controls == null || controls.Count == 0)
        {
            return new BonusPopupControl();
        }
        BonusPopupControl control = controls[Math.Max(0, Math.Min(index, controls.Count - 1))];
        return control ?? new BonusPopupControl();
    }

    /// <summary>
    /// The control's text in the current language; empty when it has no text key.
    /// </summary>
    public string FormatControlText(BonusPopupControl control)
    {
        if (control == null || string.IsNullOrEmpty(control.Text))
        {
            return string.Empty;
        }
        return Localization.Get(control.Text);
    }

    private List<BonusPopupControl> GetControls(BonusPopupSections section)
    {
        switch (section)
        {
            case BonusPopupSections.Header:
                return item.Header;
            case BonusPopupSections.MainText:
                return item.MainText;
            case BonusPopupSections.CentralText:
                return item.CentralText;
            case BonusPopupSections.AdditionalText:
                return item.AdditionalText;
            case BonusPopupSections.AdditionalSecondText:
                return item.AdditionalSecondText;
            case BonusPopupSections.GetButton:
                return item.GetButton;
            default:
                return null;
        }
    }

    private void LoadImage()
    {
        if (string.IsNullOrEmpty(item.ImageUrl))
        {
            return;
        }
        SlotsServerClient.Instance.DownloadFile(new DownloadFileRequest(item.ImageUrl),
            (response, url) =>
            {
                Image = response.GetBodyAsTexture();
            },
            (error) =>
            {
                LogUtil.D(string.Format("[BonusItemInfo] image of bonus [{0}] not loaded: {1}", item.SysName, error));
            });
    }
}
