/*
 * Int outcome grades starting at Normal = 0, which is also the default value.
 */
namespace DivinaMProtocol {
	public enum WorldTreeSuccessType {
		Normal = 0,
		Super = 1,
		Excellent = 2,
	}
}
