// Stands in for the NGUI kit: a popup list; a tap opens its items as labelled children, a tap on one picks it.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private string mValue;
	private GameObject mList;

	public bool isOpen
	{
		get { return mList != null; }
	}

	public string value
	{
		get { return mValue; }
		set {
			if (mValue == value)
				return;
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}

	private void Start()
	{
		if (mValue == null && items.Count > 0)
			value = items[0];
	}

	private void OnClick()
	{
		if (isOpen) {
			Close();
			return;
		}
		mList = new GameObject("Drop-down List");
		mList.transform.parent = transform;
		foreach (string item in items) {
			GameObject go = new GameObject(item);
			go.transform.parent = mList.transform;
			go.AddComponent<UILabel>().text = item;
			go.AddComponent<Item>().list = this;
		}
	}

	private void Close()
	{
		Destroy(mList);
		mList = null;
	}

	// One entry of the open list: picking it sets the value while the list is still open, then closes it.
	private class Item : MonoBehaviour
	{
		internal UIPopupList list;

		private void OnClick()
		{
			list.value = name;
			list.Close();
		}
	}
}
