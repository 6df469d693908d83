/*
 * Routes purchase results, sent as "productId,status" messages, to the character or coin shop
 * panel.
 */
using UnityEngine;


public class PaymentCallback {

	public static void PayCallback(object sender, HEGameLibEventArgs e)
	{
		Debug.Log("PaymentCallback message is :"+e.Message);
		// The message needs at least one comma: the product id comes before it, the status after.
		string[] s=e.Message.Split(',');
		string sId=s[0];
		string status=s[1];
		
		// Only Success triggers an action; other statuses do nothing.
		if (status == "Success") {
			if(sId.Contains("gapjumpcharacter")){
				UIManager.Instance.PanelGameHome.GetComponent<PanelGameHome>().PanelRole.GetComponent<PanelRole>().PaymentComplete(sender,e);
			}
			else if(sId.Contains("gapjumpcoin")){
				UIManager.Instance.LayerShop.PaymentComplete(sender,e);
			}

		} else if (status == "IapConfigSuccess") {
			
		} else if (status == "Error") {
		} 
		
	}
}
