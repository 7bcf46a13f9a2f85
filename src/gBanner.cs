using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class gBanner : MonoBehaviour  {
	public enum Key
	{
		Vk,
		FaceBook,
		Fb = FaceBook,
		Splash,
		Ref,
		Rate,
		Review = Rate,
		MoreApps,
		Reserved0,
		Reserved1,
		Reserved2,
		Reserved3
	};

	// Ключи, поддерживающие списки
	private enum KeyRepeatable
	{
		Splash = Key.Splash,
		Ref = Key.Ref,
		Reserved2 = Key.Reserved2,
		Reserved3 = Key.Reserved3
	};

	private gBanner self;
	public gBanner Self
	{
		get {
			return self? self : (self = FindObjectOfType<gBanner>());
		}
	}

	// ссылки на ресурсы
	private Dictionary<Key, string> url = new Dictionary<Key, string>();
	private Dictionary<Key, List<string>> urlRepeatable = new Dictionary<Key, List<string>>();

	// Для лени - список всех ключей (порядок как в enum'е)
	public static List<string> keys = new List<string>() {
		"vk", "fb", "splash", "ref", "rate", "moreapps",
		"reserve0", "reserve1", "reserve2", "reserve3"
	};

	// чтобы инициализировать списки по требованию
	List<string> getRepeatable(Key key) {
		if (urlRepeatable.ContainsKey(key)) {
			return urlRepeatable[key]?? (urlRepeatable[key] = new List<string>());
		}
		else {
			return urlRepeatable[key] = new List<string>();
		}
	}

	// Для того, чтобы не спутать NULL и 0 И !ContainsKey
	bool repeatableHasElements(Key key) {
		return urlRepeatable.ContainsKey(key) && urlRepeatable[key] != null && urlRepeatable[key].Count > 0;
	}

	// для длины
	int getRepeatableLength(Key key) {
		return repeatableHasElements(key)? urlRepeatable[key].Count : 0;
	}

	// URL сервера для проверки подборки
	public string bannerServerURL = "http://203.0.113.10/banners/";

	// Кеширование времени последней синхронизации (если нету интернета)
	public DateTime lastSyncDate;

	// Записать список ссылок на банеры
	public void CacheToFile(string filename) {
		new XDocument (
			new XElement("BannerData",
				new XElement("TimeCode", lastSyncDate),
				new XElement("References", 
					from x in url
					         select new XElement("URL", 
					                     new XAttribute("key", x.Key), 
					                     new XAttribute("reference", x.Value))),
					new XElement("RepeatableReferences",
					             from x in urlRepeatable
					         select new XElement("Repeatable", 
				              	   new XAttribute("key", x.Key),
					               new XAttribute("count", x.Value.Count),
					               from y in Enumerable.Range(0, x.Value.Count)
					               select new XElement("URLRepeatable",
					                    new XAttribute("index", y),
					                    new XAttribute("reference", x.Value[y]))
					)
				)
			)
		).Save(filename);
	}

	// Загрузить списки ссылок на банеры
	public void LoadFromCache(string filename) {
		if (!File.Exists(filename))
			throw new FileNotFoundException("Unable to load cache file try to dowload again.");

		var Cache = XDocument.Load(filename).Element("BannerData");
		lastSyncDate = DateTime.Parse(Cache.Element("TimeCode").Value);
		url = 
			(from x in Cache.Element("References").Elements()
			              select x).ToDictionary(
			                    x => (Key)Enum.Parse(typeof(Key), x.Attribute("key").Value),
			                    x => x.Attribute("reference").Value
			               );
		urlRepeatable = new Dictionary<Key, List<string>>();
		foreach (var x in Cache.Element("RepeatableReferences").Elements()) {
			Key key = (Key)Enum.Parse(typeof(Key), x.Attribute("key").Value);
			var list = Enumerable.Repeat(string.Empty, int.Parse(x.Attribute("count").Value)).ToList();
			foreach (var y in x.Elements()) {
				list[int.Parse(y.Attribute("index").Value)] = 
					y.Attribute("reference").Value;
			}
			urlRepeatable[key] = list;
		}
	}

	// холст, на котором рисуется банер.
	protected Canvas CanvasBanner { 
		get {
			return transform.GetComponentInParent<Canvas>(); 
		} 
	}

	// Использую эту гадость, чтобы не писать свой редактор
	// Показывать банеры или нет на старте
	public bool downloadOnStart;
	public bool cacheOnDownloaded;
	public bool showOnStart;

	// Когда скачивать (если задержка меньше 0, то ожидание вручную)
	public float delay;

	// Открыть ссылку на баннер
	protected string bannerAppURL = string.Empty;

	// Ссылка на триггерный компонент
	public Image uiBannerImg;

	void Start () {
		if (downloadOnStart)
			Cache();
		else delay = -1; // положить забил
	}

	// Первый этал - пробуем вытащить ссылки на ресурсы 
	// И кешируем их в файл
	void Cache() {
		StartCoroutine(CacheBanner ());
	}

	IEnumerator CacheBanner() {
		#if UNITY_ANDROID
		string platformPrefix = "android";
		#elif UNITY_IPHONE
		string platformPrefix = "ios";
		#else
		string platformPrefix = "default";
		#endif

		yield return new WaitForSeconds (delay > 0? delay : 0.15F); // Задержка

		var www = new WWW (bannerServerURL + "override_" + platformPrefix + ".txt"); // Сверяем подборку для данных платформ
		yield return www;
		var overrides = www.text.Split(new char[] { '\n', ';', ',', ' ' }).ToList();
		int pkg = overrides.IndexOf(Application.bundleIdentifier);
		string overrideSource = pkg == -1? string.Empty : (pkg < (overrides.Count - 1)? overrides[pkg + 1] : string.Empty);

		www = new WWW(bannerServerURL + (overrideSource == string.Empty? Application.companyName.ToLower() : overrideSource.ToLower()) + "_" + platformPrefix + ".txt");
		yield return www;
		Debug.Log (www.text);
		using (StringReader reader = new StringReader(www.text)) {
			string str;
			while ((str = reader.ReadLine()) != null) {
				// Пределы скобок
				int ifst = str.IndexOf('{');
				int isec = str.IndexOf('}');
				// Обычный вариант - просто ссылка
				if (ifst == -1 || isec == -1) {
					string[] ss = str.Split(new []{';',','});
					// Пустая строка или строка без ссылки пропускается
					if (ss.Length < 2)
						continue;
					getRepeatable(Key.Splash).Add(ss[0]);
					getRepeatable(Key.Ref).Add(ss[1]);
				}
				// Необычный - ссылка заключена в скобочки
				else {
					str = str.Substring(ifst + 1, isec - ifst - 1);
					// Удаляем пробелы
					str = new string (str.Where(x => x != ' ').ToArray());
					var zipper = str.Split(new []{';'});
					foreach (var val in zipper) {
						// Ключ / значение разделены двоеточием.
						int idx = val.IndexOf (':');
						if (idx == -1)
							continue;
						// Нижний регистр
						var valkey = val.Substring (0, idx).ToLower();
						var enm = keys.IndexOf(valkey);
						if (enm == -1)
							continue;
						// Если список
						if (Enum.GetValues(typeof(KeyRepeatable)).Cast<int>().Contains(enm)) {
							getRepeatable((Key)enm).Add(val.Substring(idx + 1));
						}
						else {
							// если не проверено - будет исключение!
							url[(Key)enm] = val.Substring (idx + 1);
						}
					}
				}
			}
		}
		lastSyncDate = DateTime.Now; // Если всё хорошо - можно сохранить дату последней синхронизации.
		if (showOnStart) {
			ShowBanner ();
		}
		if (cacheOnDownloaded) {
			CacheToFile (Application.temporaryCachePath + "/" + "server_data_cache.xml");
		}
		Debug.Log ("END BANNER");
	}

	// Второй этап - бросаем случайный (или по индексу) баннер
	// внимание - это маленький пример.
	private IEnumerator downloadImageAndShowBanner(string url, string reference) {
		WWW www = new WWW (url);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
			yield break;
		// Каждое обращение к www.texture создаёт новую текстуру
		Texture2D texture = www.texture;
		uiBannerImg.sprite = Sprite.Create(
			texture, new Rect (0, 0, texture.width, texture.height), 
			new Vector2(0.5f, 0.5f)
			);
		// Нужно для сохранения пропорций
		uiBannerImg.GetComponent<AspectRatioFitter> ().aspectRatio = 
			texture.width * 1f / texture.height;
		CanvasBanner.enabled = true;
		bannerAppURL = reference;
	}

	public void ShowBanner(int index = -1) {
		if (!repeatableHasElements(Key.Splash) || !repeatableHasElements(Key.Ref)) {
			Debug.LogWarning ("Warning: URLs are not availible. Either server's not responding or there are intentionaly no banner. Sync with server and try again.");
			return;
		}
		// Если таблицы разной длины?
		var length = Mathf.Min(getRepeatable(Key.Ref).Count, getRepeatable(Key.Splash).Count);
		// Индекс вне границ
		if (index < 0 || index >= length)
			index = UnityEngine.Random.Range(0, length);
		StartCoroutine(downloadImageAndShowBanner(getRepeatable(Key.Splash)[index], getRepeatable(Key.Ref)[index]));
	}

	public void BtnBanner() {
		Debug.Log ("OPEN");
		Application.OpenURL (bannerAppURL);
		CanvasBanner.enabled = false;
	}

	// Other
	// Для кноки "Показать баннер"
	public Action GetURLAction(Key key) {
		if (url.ContainsKey(key))
			return () => Application.OpenURL (url[key]);
		return null;
	}

	public bool HasFacebook {
		get { return url.ContainsKey (Key.Fb); }
	}

	public bool HasVk {
		get { return url.ContainsKey (Key.Vk); }
	}

	public bool HasRate {
		get { return url.ContainsKey (Key.Rate); }
	}

	public bool HasMoreApps {
		get { return url.ContainsKey (Key.MoreApps); }
	}

	public void GoFacebook() {
		if (HasFacebook) {
			Application.OpenURL (url[Key.Fb]);
		}
	}

	public void GoVk() {
		if (HasVk) {
			Application.OpenURL (url[Key.Vk]);
		}
	}

	public void GoRate() {
		if (HasRate) {
			Application.OpenURL (url[Key.Rate]);
		}
	}

	public void GoMoreApps() {
		if (HasMoreApps) {
			Application.OpenURL (url[Key.MoreApps]);
		}
	}
}
