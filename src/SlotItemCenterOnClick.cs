/*
 * Ties a slot tile or radio selector to a list index and centres it in its scroll view. A click
 * asks the tagged SlotsList to move to this index, which refreshes the tiles and may call
 * DoCenter.
 */
using UnityEngine;
using DalveRa;

public class SlotItemCenterOnClick : MonoBehaviour
{
	public GameObject Item;
	public int ItemIndex;

	[HideInInspector]
	public UIButton Button;
    [HideInInspector]
    public BoxCollider Collider;

    private UICenterOnChild parentCenterController;
	private UIScrollView parentScrollView;
    private UIPanel parentPanel;

    void Start()
    {
        Button = GetComponent<UIButton>();
        Collider = GetComponent<BoxCollider>();
	}

    public void OnClick()
    {
        GameObject listObj = GameObject.FindGameObjectWithTag("SlotsList");
        if (listObj != null)
        {
            SlotsList slotsList = listObj.GetComponent<SlotsList>();
            if (slotsList != null && slotsList.GetCurrentPosition() != this.ItemIndex)
            {
                 // Only a change of position is sent, so clicking the current item does nothing.
                 slotsList.SetCurrentPosition(this.ItemIndex); 
            }
        }
    }

    public void DoCenter()
    {
        // Parent components are looked up once from Item and cached for later calls.
        if (parentCenterController == null)
        {
            this.parentCenterController = NGUITools.FindInParents<UICenterOnChild>(Item.gameObject);
        }
        if (parentScrollView == null)
        {
            this.parentScrollView = NGUITools.FindInParents<UIScrollView>(Item.gameObject);
        }
        if (parentPanel == null)
        {
            this.parentPanel = NGUITools.FindInParents<UIPanel>(Item.gameObject);
        }

        if (this.parentCenterController != null)
        {
            // A disabled UICenterOnChild means no centring at all; the spring fallback is used
            // only when there is no such controller.
            if (this.parentCenterController.enabled)
            {
                this.parentCenterController.CenterOn(this.transform);
            }
        }
        else if (this.parentPanel != null && this.parentPanel.clipping != UIDrawCall.Clipping.None)
        {
            // The panel is sprung to the negative of the item's position in panel space, so the
            // item lands at the panel centre. Axes the scroll view can't move keep the panel's
            // current offset.
            Vector3 localVector = -this.parentPanel.cachedTransform.InverseTransformPoint(this.transform.position);

            if (!this.parentScrollView.canMoveHorizontally)
            {
                localVector.x = this.parentPanel.cachedTransform.localPosition.x;
            }
            if (!this.parentScrollView.canMoveVertically)
            {
                localVector.y = this.parentPanel.cachedTransform.localPosition.y;
            }

            SpringPanel.Begin(this.parentPanel.cachedGameObject, localVector, 6f);
        }
    }
}
