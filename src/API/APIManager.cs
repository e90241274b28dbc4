using System.Collections.Generic;
using Tortavel.ToolKit;

namespace Tortavel.Kubiko.API
{
	/// <summary>
	/// Holds the API groups. GlobalSettings picks each group's APIs while it is being built, so
	/// nothing here may reach GlobalSettings.Instance or PlayerDataManager.Instance when created.
	/// </summary>
	public class APIManager : SimpleSingleton<APIManager>
	{
		private SocialAPI _social = new SocialAPI();
		private StoreAPI _store = new StoreAPI();
		private ScoreAPI _score = new ScoreAPI();
		private SyncAPI _sync = new SyncAPI();
		private AnalyticsAPI _analytics = new AnalyticsAPI();
		private AdsMediationAPI _adsMediation = new AdsMediationAPI();

		public SocialAPI Social
		{
			get { return _social; }
		}

		public StoreAPI Store
		{
			get { return _store; }
		}

		public ScoreAPI Score
		{
			get { return _score; }
		}

		public SyncAPI Sync
		{
			get { return _sync; }
		}

		public AnalyticsAPI Analytics
		{
			get { return _analytics; }
		}

		public AdsMediationAPI AdsMediation
		{
			get { return _adsMediation; }
		}
	}

	/// <summary>
	/// One kind of service (store, score, ...) with the APIs it can work through. UseAPI picks
	/// among those: OnlyFirst takes the first listed one it has, Select every listed one it has.
	/// </summary>
	public abstract class APIGroup
	{
		private readonly APIs[] _available;
		private List<APIs> _used = new List<APIs>();

		protected APIGroup(params APIs[] available)
		{
			_available = available;
		}

		public void UseAPI(MultipleAPIUseMode mode, params APIs[] apis)
		{
			foreach (APIs api in apis)
			{
				if (System.Array.IndexOf(_available, api) < 0 || _used.Contains(api))
					continue;
				_used.Add(api);
				Use(api);
				if (mode == MultipleAPIUseMode.OnlyFirst)
					break;
			}
		}

		/// <summary>
		/// Sets up the given API once it is chosen.
		/// </summary>
		protected virtual void Use(APIs api)
		{
		}

		protected bool Uses(APIs api)
		{
			return _used.Contains(api);
		}
	}
}
