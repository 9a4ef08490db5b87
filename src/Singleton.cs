/// <summary>
/// Gives one shared T, built once by T's parameterless constructor when the type initializes.
/// </summary>
public class Singleton<T> where T : class, new() {
	private static readonly T singleton = new T();
	public Singleton() {
	}
	public static T Instance {
		get { return singleton; }
	}
}
