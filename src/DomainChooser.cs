/*
 * Only holds inspector references to domain list, input and connect widgets; the class defines no
 * behavior.
 */
using UnityEngine;
using DalveRa;

public class DomainChooser : BaseController
{
	public UIPopupList DomainsList;
	public UIInput NewDomainInput;
	public UIPopupList StaticDomainsList;
	public UIInput StaticNewDomainInput;
    public UIInput TrackIdInput;
    public UIButton ConnectBtn;
}
