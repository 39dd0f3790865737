/*
 * Bridges the store and the server. Purchases from Store are checked one at a time with
 * purchase_PurchaseAndroid through KotodamaHttpAccessor.Post, and on_finish gets the last server
 * response. One instance persists across scene loads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ストア課金の橋渡し: ストアの購入 (レシート) をサーバに送って確認・付与する
/// </summary>
public class KotodamaPurchaseManager : SingletonMonoBehaviour<KotodamaPurchaseManager>
{
	void Awake()
	{
		// A second instance destroys itself, so only the first survives scene loads.
		if (this != instance) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>未処理の購入 (付与前に止まったもの) を付与し直す。無ければ空の結果</summary>
	public void inventory(Action<HttpRecvData_purchase_PurchaseAndroid> on_finish)
	{
		// Starts from an empty result, so with no pending purchases on_finish gets that object
		// unchanged.
		Store.QueryInventory((List<StorePurchase> list) => Verify(list, new HttpRecvData_purchase_PurchaseAndroid(), on_finish));
	}

	/// <summary>購入する。払われなければ失敗の結果</summary>
	public void purchase(string product_id, Action<HttpRecvData_purchase_PurchaseAndroid> on_finish)
	{
		Store.Purchase(product_id, (StorePurchase p) => {
			if (p == null) {
				on_finish(new HttpRecvData_purchase_PurchaseAndroid { r = HttpRecvDataBase.RCode.SysErr, productId = product_id });
				return;
			}
			// last can be null here because the one purchase in the list replaces it with its
			// server response.
			Verify(new List<StorePurchase> { p }, null, on_finish);
		});
	}

	/// <summary>順にサーバで確認し、最後の結果を返す</summary>
	void Verify(List<StorePurchase> list, HttpRecvData_purchase_PurchaseAndroid last, Action<HttpRecvData_purchase_PurchaseAndroid> on_finish)
	{
		// Recursion ends when the list is used up. Each element is removed as it is sent, so the
		// caller's list is consumed.
		if (list.Count == 0) {
			on_finish(last);
			return;
		}
		StorePurchase p = list[0];
		list.RemoveAt(0);
		KotodamaHttpAccessor.Post(new HttpSendData_purchase_PurchaseAndroid { signedData = p.signedData, signature = p.signature },
			(HttpRecvData_purchase_PurchaseAndroid recv) => {
				// The next purchase is sent only after this response arrives, whatever its code.
				// Earlier results are dropped, and only the last reaches on_finish.
				Verify(list, recv, on_finish);
				return 0;
			});
	}
}
