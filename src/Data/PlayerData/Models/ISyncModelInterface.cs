namespace Tortavel.Kubiko.Data.PlayerData.Models
{
	/// <summary>
	/// A record that is synced between devices: records with the same UUID are one record and merge.
	/// </summary>
	public interface ISyncModelInterface<T>
	{
		string UUID { get; }

		void Merge(T data);
	}
}
