/// <summary>
/// Internal contract with one property that tells whether the implementing instance is the
/// singleton object.
/// </summary>
internal interface ISingletonMonoBehaviour
{
	bool isSingletonObject { get; }
}
