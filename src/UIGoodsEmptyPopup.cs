/*
 * Shows a popup saying a currency is lacking, with its sprite and both texts switched between the
 * honor and carat variants. Initialize binds the widgets by child name and must run before
 * SetActive. The popup is shown and hidden by sliding the panel along x, not by toggling its
 * GameObject, and both of its buttons only hide it.
 */
using UnityEngine;

public class UIGoodsEmptyPopup
{
   private UIPanel PopupPanel;
   private UISprite GoodsSprite;
   private UILabel MessageLabel;
   private UILabel OneLabel;

   /// <summary>
   /// Set on each show; any value other than Honor falls through to the carat sprite and texts.
   /// </summary>
   private GoodsType Type;

   public UIGoodsEmptyPopup()
   {
   }

   public bool Initialize()
   {
      PopupPanel = GameObject.Find("Goods Empty Popup Panel").GetComponent<UIPanel>();

      foreach (var tf in PopupPanel.gameObject.GetComponentsInChildren<Transform>())
      {
         switch (tf.name)
         {
            case "Esc Sprite":
               UIEventListener.Get(tf.gameObject).onClick = OnClick;
               break;
            case "One Sprite":
               UIEventListener.Get(tf.gameObject).onClick = OnClick;
               break;
            case "Goods Sprite":
               GoodsSprite = tf.GetComponent<UISprite>();
               break;
            case "Message Label":
               MessageLabel = tf.GetComponent<UILabel>();
               break;
            case "One Label":
               OneLabel = tf.GetComponent<UILabel>();
               break;
         }
      }

      return true;
   }

   public bool SetActive(bool isActive, GoodsType type = GoodsType.Carat)
   {
      if (isActive)
      {
         Type = type;

         GoodsSprite.spriteName = (Type == GoodsType.Honor) ? "Common_Money_Honor" : "Common_Money_Carat";
         MessageLabel.text = (Type == GoodsType.Honor) ? SingleTon<DBMgr>.Instance.GetText(1000000014) : SingleTon<DBMgr>.Instance.GetText(1000000015);
         OneLabel.text = (Type == GoodsType.Honor) ? SingleTon<DBMgr>.Instance.GetText(1000000016) : SingleTon<DBMgr>.Instance.GetText(1000000017);

         // Keeps the current y and centers x; the hide branch parks the panel at x=-3000, off
         // screen, so it stays active the whole time.
         PopupPanel.transform.localPosition = new Vector3(0, PopupPanel.transform.localPosition.y, 0);
      }
      else
      {
         PopupPanel.transform.localPosition = new Vector3(-3000, PopupPanel.transform.localPosition.y, 0);
      }

      return true;
   }

   /// <summary>
   /// The two buttons do the same thing, and neither reads Type.
   /// </summary>
   private void OnClick(GameObject obj)
   {
      switch (obj.name)
      {
         case "Esc Sprite":
            SetActive(false);
            break;
         case "One Sprite":
            SetActive(false);
            break;
      }
   }
}
