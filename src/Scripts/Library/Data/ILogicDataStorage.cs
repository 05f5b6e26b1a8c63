namespace PelbeLor.Library.Data {
	/// <summary>
	/// 로직 데이터(plist) 저장소의 표시. 읽기는 LogicDataStorageBase.Load가 한다.
	/// </summary>
	public interface ILogicDataStorage {
	}
}
