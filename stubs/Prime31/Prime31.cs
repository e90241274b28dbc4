// Stands in for the Prime31 Android plug-ins: the device's mail composer, which records each mail
// it is opened with for a host to read, and the script that runs coroutines for plain classes.
using System.Collections.Generic;
using UnityEngine;

public static class EtceteraAndroid
{
	public class Mail
	{
		public string toAddress;
		public string subject;
		public string text;
		public bool isHTML;
		public string attachmentFilePath;
	}

	/// <summary>
	/// The mails the composer was opened with, in order.
	/// </summary>
	public static List<Mail> Mails = new List<Mail>();

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML, string attachmentFilePath = null)
	{
		Mails.Add(new Mail { toAddress = toAddress, subject = subject, text = text, isHTML = isHTML, attachmentFilePath = attachmentFilePath });
	}
}

namespace Prime31
{
	public class AbstractManager : MonoBehaviour
	{
		private static AbstractManager _coroutineSurrogate;

		/// <summary>
		/// A script on a lasting object of its own, made on first use.
		/// </summary>
		public static AbstractManager coroutineSurrogate
		{
			get
			{
				if (_coroutineSurrogate == null)
				{
					_coroutineSurrogate = new GameObject("Prime31CoroutineSurrogate").AddComponent<AbstractManager>();
					DontDestroyOnLoad(_coroutineSurrogate.gameObject);
				}
				return _coroutineSurrogate;
			}
		}
	}
}
