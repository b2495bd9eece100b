// The host's part, which Unity does for the game: builds the scene, runs the frame loop and passes on the
// player's and the device's actions. Usage: dotnet run --project example -- [--webservice URL] COMMAND...
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Facebook.Unity;
using Plugin;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Public members only, static or instance; FlattenHierarchy lets a derived type find public
	/// static members of its bases, so Plugin.WebService.Instance resolves the Instance declared on
	/// SingletonDontDestroy&lt;WebService&gt;.
	/// </summary>
	const BindingFlags FLAGS = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
	/// <summary>
	/// Every GameObject that add built, keyed by name; a later add with the same name replaces the
	/// entry. Commands look up their first path segment here.
	/// </summary>
	static readonly Dictionary<string, GameObject> s_scene = new Dictionary<string, GameObject>();

	static void Main(string[] args)
	{
		// Index of the first command. "--webservice URL" counts only as the first two arguments.
		// Without it url stays empty, which makes each Request fail at once with code 0.
		int first = 0;
		string url = string.Empty;
		if (args.Length > 1 && args[0] == "--webservice")
		{
			url = args[1];
			first = 2;
		}
		// The device: a phone, online.
		Screen.width = 480;
		Screen.height = 800;
		// Build.VERSION.SDK_INT reads 23 from the API-23 part of this string.
		SystemInfo.operatingSystem = "Android OS 6.0.1 / API-23 (MMB29M)";
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		buildScene(url);
		// Commands run in order until one makes the application quit; the rest are skipped.
		for (int i = first; i < args.Length && !Application.isQuitting; i++)
		{
			Console.WriteLine("> " + args[i]);
			run(args[i]);
		}
		if (Application.isQuitting)
		{
			Console.WriteLine("The application quit: the run ends.");
		}
	}

	/// <summary>
	/// Objects start inactive, so their components do not wake until the last loop of buildScene
	/// activates everything, after all fields are set. A given parent puts the object under that
	/// transform.
	/// </summary>
	static GameObject add(string name, Transform parent = null)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.SetActive(false);
		gameObject.transform.SetParent(parent);
		s_scene[name] = gameObject;
		return gameObject;
	}

	static void buildScene(string url)
	{
		GameObject advertising = add("Advertising");
		advertising.AddComponent<Advertising>();
		advertising.AddComponent<WebService>().url = url;
		AdvertisingAdMobile adMobile = advertising.AddComponent<AdvertisingAdMobile>();
		adMobile.actived = adMobile.enabledInterstitial = adMobile.enabledBanner = adMobile.disabledOverlapBanner = true;
		adMobile.positionBanner = BannerPosition.Bottom;
		AdvertisingUnityAds unityAds = advertising.AddComponent<AdvertisingUnityAds>();
		unityAds.actived = unityAds.enabledInterstitial = unityAds.enabledVideo = true;
		advertising.AddComponent<AdvertisingStartApp>().actived = true;
		advertising.AddComponent<AdvertisingAdColony>().actived = true;
		advertising.AddComponent<AdvertisingVungle>().actived = true;
		advertising.AddComponent<AdvertisingSupersonic>();
		advertising.AddComponent<AdvertisingAppNext>();
		advertising.AddComponent<AdvertisingAppsFlyer>();
		advertising.AddComponent<AdvertisingAudienceNetwork>();

		GameObject analytics = add("Analytics");
		analytics.AddComponent<AnalyticsFlurry>().actived = true;
		analytics.AddComponent<AnalyticsGoogle>().actived = true;

		SocialFacebook social = add("Social").AddComponent<SocialFacebook>();
		social.actived = social.debugLogEnabled = true;
		social.pageId = "1234567890";
		social.pageName = "examplegame";

		add("Test").AddComponent<Test>();
		add("LoggedIn").AddComponent<OnEnabledLoginFacebook>();
		add("LoggedOut").AddComponent<OnDisableIsLoginFacebook>();

		GameObject monster = add("Monster");
		monster.AddComponent<Rigidbody>();
		monster.AddComponent<MosterMoveFixed>();
		GameObject body = add("Body", monster.transform);
		body.AddComponent<Animator>();
		GameObject sprite = add("Sprite", body.transform);
		sprite.AddComponent<SpriteRenderer>().sprite = new Sprite() { name = "idle" };
		sprite.AddComponent<MosterSpriteChange>().sprite = new Sprite() { name = "moving" };
		// Two trigger markers tagged dirChanger: MarkerA stays at the origin, and MarkerB is moved
		// to x = 10 below.
		foreach (string marker in new string[] { "MarkerA", "MarkerB" })
		{
			GameObject changer = add(marker);
			changer.tag = "dirChanger";
			changer.AddComponent<Collider>();
		}
		s_scene["MarkerB"].transform.position = new Vector3(10, 0, 0);

		GameObject stand = add("Stand");
		stand.AddComponent<Rigidbody>();
		stand.AddComponent<RotatorStand>().objects = new Rigidbody[] { monster.GetComponent<Rigidbody>() };

		GameObject mainCamera = add("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		add("TopLeft").transform.position = new Vector3(120, 600, 0);
		add("BottomRight").transform.position = new Vector3(360, 200, 0);
		GameObject viewport = add("Viewport");
		viewport.AddComponent<Camera>();
		UIViewport uiViewport = viewport.AddComponent<UIViewport>();
		uiViewport.topLeft = s_scene["TopLeft"].transform;
		uiViewport.bottomRight = s_scene["BottomRight"].transform;

		foreach (GameObject gameObject in new List<GameObject>(s_scene.Values))
		{
			gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// A command is NAME or NAME=VALUE, split at the first '=' so VALUE may hold more. Without '=',
	/// VALUE is null, which for a member means read it or call it without arguments. Example:
	/// "Plugin.WebService.Instance.url" names no scene object, so it finds type Plugin.WebService,
	/// reads the static Instance and prints url.
	/// </summary>
	static void run(string command)
	{
		int equals = command.IndexOf('=');
		string name = equals < 0 ? command : command.Substring(0, equals);
		string value = equals < 0 ? null : command.Substring(equals + 1);
		switch (name)
		{
		case "wait":
			// Seconds in the invariant culture, so "0.5" parses the same in every locale.
			Host.Run(float.Parse(value, CultureInfo.InvariantCulture));
			return;
		case "offline":
			// Connectivity and the SDK stubs read this reachability on their next check.
			Application.internetReachability = NetworkReachability.NotReachable;
			return;
		case "online":
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			return;
		case "focus":
			Host.sendAll("OnApplicationFocus", bool.Parse(value));
			return;
		case "pause":
			Host.sendAll("OnApplicationPause", bool.Parse(value));
			return;
		case "trigger":
			// "trigger=A,B" sends OnTriggerEnter with B's Collider to every component on A, as in
			// trigger=Monster,MarkerB.
			string[] names = value.Split(',');
			Collider other = s_scene[names[1]].GetComponent<Collider>();
			foreach (Component component in s_scene[names[0]].GetComponents<Component>())
			{
				Host.send(component, "OnTriggerEnter", other);
			}
			return;
		case "like":
			FB.LikedPages.Add(value);
			return;
		}
		string[] path = name.Split('.');
		object instance = null;
		Type type;
		if (s_scene.TryGetValue(path[0], out GameObject target))
		{
			// "GameObject" addresses the object itself; any other segment picks the first
			// component whose class name, without namespace, matches exactly.
			instance = path[1] == "GameObject" ? (object)target : Array.Find(target.GetComponents<Component>(), c => c.GetType().Name == path[1]);
			type = instance.GetType();
		}
		else
		{
			// Namespace.Type.Member...: a static member of the game's scripts, such as Plugin.Plugin.Instance.
			type = typeof(Advertising).Assembly.GetType(path[0] + "." + path[1]);
		}
		// Segments between the second and the last are read in turn as fields or properties, and
		// each value's runtime type resolves the next segment.
		for (int i = 2; i < path.Length - 1; i++)
		{
			instance = read(instance, type, path[i]);
			type = instance.GetType();
		}
		member(instance, type, path[path.Length - 1], value, name);
	}

	/// <summary>
	/// A field of that name wins over a property; instance is null for static members.
	/// </summary>
	static object read(object instance, Type type, string name)
	{
		FieldInfo field = type.GetField(name, FLAGS);
		return field != null ? field.GetValue(instance) : type.GetProperty(name, FLAGS).GetValue(instance);
	}

	// Calls a method, or reads or writes a field or property, as a UI button or the inspector would.
	static void member(object instance, Type type, string name, string value, string label)
	{
		// A field or property is read and printed when VALUE is null, or else set to VALUE parsed
		// to its type; a method is sought only when neither exists.
		FieldInfo field = type.GetField(name, FLAGS);
		PropertyInfo property = field == null ? type.GetProperty(name, FLAGS) : null;
		if (field != null || property != null)
		{
			Type memberType = field != null ? field.FieldType : property.PropertyType;
			if (value == null)
			{
				Console.WriteLine(label + " = " + show(field != null ? field.GetValue(instance) : property.GetValue(instance)));
			}
			else if (field != null)
			{
				field.SetValue(instance, parse(value, memberType));
			}
			else
			{
				property.SetValue(instance, parse(value, memberType));
			}
			return;
		}
		// VALUE goes to the first parameter that can take it; "a,b" to a method with two such parameters, as sendEvent(category, action).
		string[] values = value == null ? new string[0] : value.Split(',');
		MethodInfo method = null;
		// The first method of that name is taken, and a later overload replaces it only when its
		// count of parsable parameters equals the count of comma-separated values. When VALUE is
		// given, methods with no parsable parameter are passed over, so "a,b" reaches
		// sendEvent(category, action) whichever overload comes first.
		foreach (MethodInfo candidate in type.GetMethods(FLAGS))
		{
			int count = Array.FindAll(candidate.GetParameters(), p => parses(p.ParameterType)).Length;
			if (candidate.Name == name && (method == null || count == values.Length) && (value == null || count > 0))
			{
				method = candidate;
			}
		}
		ParameterInfo[] parameters = method.GetParameters();
		// VALUE is split only when the method has exactly that many parsable parameters. Otherwise
		// it goes whole to the first one, so "1,2,3" for a single Vector3 parameter stays one
		// value.
		bool split = values.Length > 1 && Array.FindAll(parameters, p => parses(p.ParameterType)).Length == values.Length;
		object[] arguments = new object[parameters.Length];
		int given = 0;
		for (int i = 0; i < parameters.Length; i++)
		{
			Type parameterType = parameters[i].ParameterType;
			if (value != null && parses(parameterType) && given < (split ? values.Length : 1))
			{
				arguments[i] = parse(split ? values[given] : value, parameterType);
				given++;
			}
			else
			{
				// Parameters not given get their declared default, or else zero or false for value
				// types and null for the rest.
				arguments[i] = parameters[i].HasDefaultValue ? parameters[i].DefaultValue : (parameterType.IsValueType ? Activator.CreateInstance(parameterType) : null);
			}
			// An Action<bool> parameter, which VALUE never fills, always gets this printer.
			if (parameterType == typeof(Action<bool>))
			{
				// The caller's callback: prints the answer.
				arguments[i] = (Action<bool>)(answer => Console.WriteLine(label + " -> " + answer));
			}
		}
		object result;
		try
		{
			result = method.Invoke(instance, arguments);
		}
		catch (TargetInvocationException exception)
		{
			// An exception thrown by the method is logged without its reflection wrapper, and the
			// run goes on with the next command.
			Debug.LogException(exception.InnerException);
			return;
		}
		if (method.ReturnType != typeof(void))
		{
			Console.WriteLine(label + " = " + show(result));
		}
	}

	/// <summary>
	/// The types a command-line string can be turned into; only parameters of these types take
	/// VALUE.
	/// </summary>
	static bool parses(Type type)
	{
		return type == typeof(string) || type == typeof(int) || type == typeof(float) || type == typeof(bool) || type.IsEnum || type == typeof(Vector3);
	}

	static object parse(string value, Type type)
	{
		if (type.IsEnum)
		{
			// An enum is parsed by member name, or by number, since Enum.Parse accepts both.
			return Enum.Parse(type, value);
		}
		if (type == typeof(Vector3))
		{
			string[] xyz = value.Split(',');
			return new Vector3(float.Parse(xyz[0], CultureInfo.InvariantCulture), float.Parse(xyz[1], CultureInfo.InvariantCulture), float.Parse(xyz[2], CultureInfo.InvariantCulture));
		}
		// string, int, float and bool go through Convert, so a bool takes "true" or "False" in any
		// letter case.
		return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	static string show(object value)
	{
		// An int array prints as "1,2,3" rather than as its type name.
		if (value is int[] list)
		{
			return string.Join(",", list);
		}
		return value == null ? "null" : value.ToString();
	}
}
