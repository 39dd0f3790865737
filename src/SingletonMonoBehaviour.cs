using UnityEngine;

/// <summary>
/// シングルトン: instance は読み込み済みのオブジェクトから探し、無ければ作る。
/// 残す側は Awake で this != instance なら Destroy、そうでなければ DontDestroyOnLoad する。
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T instance
	{
		get {
			if (IsObj == null) {
				_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return _instance;
		}
	}

	/// <summary>作らずに探すだけ (無ければ null)</summary>
	public static T IsObj
	{
		get {
			if (_instance == null) {
				_instance = (T)FindObjectOfType(typeof(T));
			}
			return _instance;
		}
	}
}
