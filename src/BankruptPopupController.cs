/*
 * Shows the bankrupt popup's fun-mode or real-mode container based on the session's IsFun flag and
 * fills the fun label with the session's demo bankrupt amount. Its buttons close all popups before
 * moving to a cashier, or return to the game hall through the real or demo top bar.
 */
using UnityEngine;

public class BankruptPopupController : BaseController
{
    public GameObject FunContainer;
    public UILabel FunBankruptLabel;

    public GameObject RealContainer;

    void Start()
    {
        
        bool isFunMode = session.IsFun;
        SetFunBankruptMoney();

        if (FunContainer != null)
            FunContainer.SetActive(isFunMode);

        if (this.RealContainer != null)
			this.RealContainer.SetActive(!isFunMode);

        
    }

    private void SetFunBankruptMoney()
    {
        if (FunBankruptLabel != null)
        {
            this.FunBankruptLabel.text = session.DemoBankruptMoney.ToString();
        }
    }

    public void OpenCashier()
    {
        PopupManager.CloseAllPopups();
        TopBar.Instance.ChangeScene();
    }
    public void OpenDemoCashier()
    {
        PopupManager.CloseAllPopups();
        PopupManager.Open("DemoCashier");
    }

    public void OpenGamehall()
    {
        if (session.IsRealMode)
        {
            TopBar.Instance.GoToGamehall();
        }
        else
        {
            TopBarDemo.Instance.GoToGamehall();
        }
    }
}
