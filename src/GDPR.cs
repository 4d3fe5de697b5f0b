/*
 * Builds a consent screen of tick items and saves the user's choices. InitializeRoot loads the
 * items stored under "GDPR" and narrows them to the chosen language. For signed-in users it then
 * overlays earlier choices from the "myGDPR" cache or the web service. Each tap records the
 * device's IPv4 address and the UTC time on the shared list. The confirm button checks the
 * required items and stores the list as JSON under "sendGDPR"; signed-in users also get a button
 * that unregisters the account.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Net.NetworkInformation;

using Android.App;
using Android.Widget;
using Android.OS;

using Android.Content;
using Android;
using Android.Content.PM;
using Android.Views;
using Android.Views.InputMethods;
using Android.Views.Animations;
using Android.Support.V4.App;
using Android.Util;
using static Android.Provider.Settings;

using MonoDroid.Dialog;

using datamap;

using System.IO;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Vici.CoolStorage;
using Android.Telephony;
using Android.Net;
using System.Globalization;

namespace belreria
{
	[Activity(WindowSoftInputMode = SoftInput.AdjustPan, Label = "")]
	public class GDPR : DialogActivity
	{
		/// <summary>
		/// The tick closures and the confirm button change these items in place and serialize this
		/// same list.
		/// </summary>
		private List<Gdpr> lst; 
		protected override void OnCreate(Bundle bundle)
		{
			InitializeRoot();
			base.OnCreate(bundle);
		}
		string strjsonkey = "";

		/// <summary>
		/// Returns the value of the first top-level property whose name contains key as a
		/// case-sensitive substring, so "GDPR" also matches "userGDPRList"; returns null when none
		/// matches.
		/// </summary>
		private static JToken GetArray(string key, JObject ja)
		{
            foreach (var s in ja)
            {
				if (s.Key.Contains(key))
				{
					return s.Value;
				}
			}

			return null;
		}

		private void InitializeRoot()
		{
			string strjson = "";
			string Title = "GDPR";
			string strgdpr = NSUserDefaults.StandardUserDefaults.StringForKey("GDPR");

			strjsonkey = "gdprarray";

			lst = JsonConvert.DeserializeObject<List<Gdpr>>(strgdpr);

			// Vacancies.nLang indexes this table, so it must be 0 to 3; for example, 2 keeps items
			// with Language 65. When nLang is -1 no filter runs, and deleted items stay in the
			// list.
			var langIds = new int[] { 49, 58, 65, 76 };
			if (Vacancies.nLang != -1)
			{
				var nLangId = langIds[Vacancies.nLang];
				IEnumerable<Gdpr> gd = lst.Where(p => p.Language == nLangId && p.Deleted == false);
				this.lst = gd.ToList();
			}

			strjson = "";
			// Signed-in users first use the cached "myGDPR" reply. The extradata request is sent
			// only when that cache is empty, and a non-empty answer is cached.
			if (Vacancies.signedin == true)
			{
				strjson = NSUserDefaults.StandardUserDefaults.StringForKey("myGDPR");
			}

			if (string.IsNullOrEmpty(strjson) && Vacancies.signedin == true)
			{
				strjson = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=extradata&GUID=" + Vacancies.strGUID + "&DeviceMD5=" + Vacancies.DeviceId, null, false);

				if (!string.IsNullOrEmpty(strjson))
				{
					NSUserDefaults.StandardUserDefaults.SetString(strjson, "myGDPR");
				}
				else
				{
					strjson = NSUserDefaults.StandardUserDefaults.StringForKey("myGDPR");
				}
			}

			if (!string.IsNullOrEmpty(strjson))
			{
				// The reply wraps a data string that is itself JSON, so it is parsed a second time
				// before the GDPR entry is looked up.
				extraresult exr = JsonConvert.DeserializeObject<extraresult>(strjson);
				if (!string.IsNullOrEmpty(exr.data))
				{
					JObject jObject = (JObject)JsonConvert.DeserializeObject(exr.data);
					var results = GetArray("GDPR", jObject);
					if (results != null)
					{
						foreach (var s2 in results)
						{
							var i = 0;

							GdprChoice oImp = new GdprChoice();

							// Child tokens are read by position: id, tick, IP, then a date parsed
							// with the current culture; later tokens are ignored. For example,
							// [12, true, "x"] sets id 12 and tick true and leaves the date at its
							// default.
							foreach (var s1 in s2)
							{
								i++;

								switch (i)
								{
									case 1:
										oImp.id = Convert.ToInt32(s1.ToString());
										break;
									case 2:
										oImp.tick = (bool)s1;
										break;
									case 3:
										oImp.IP = s1.ToString();
										break;
									case 4:
										oImp.date = DateTime.Parse(s1.ToString(), CultureInfo.CurrentCulture);
										break;
								}
							}

							// A choice whose id matches no item left in lst, such as one removed
							// by the language filter, is dropped.
							Gdpr g = lst.Where(p => p.ID == oImp.id).FirstOrDefault();
							if (g != null)
							{
								g.Ticked = oImp.tick;
								g.IP = oImp.IP;
								g.date = oImp.date;
							}
						}
					}
				}
			}

			this.Title = Title;
			var root = new RootElement(this.Title);
			NSUserDefaults.StandardUserDefaults.StringForKey(strjsonkey);
			
			var section = new Section() { };
			root.Add(section);
			foreach (Gdpr s in lst)
			{
				var re = new TickElement(s.Title + (s.Required == true ? "*" : ""), s.Ticked);
				// g1 is found by title, so with duplicate titles every element updates the first
				// match. The IP and time are recorded when the tick state changed or when the item
				// has no IP yet.
				re.Do = () =>
				{
					bool bWas = s.Ticked;
					s.Ticked = re.Value;
					Gdpr g1 = lst.Where(p => p.Title == s.Title).FirstOrDefault();

					if (bWas != s.Ticked || string.IsNullOrEmpty(g1.IP))
					{
						String myIP = "Unknown";
						
						try
						{
							// Only Wi-Fi and Ethernet interfaces are scanned. The break leaves
							// only the address loop, so a later matching interface overwrites
							// myIP. "Unknown" remains when no IPv4 address is found.
							var host = NetworkInterface.GetAllNetworkInterfaces();

							foreach (var f in host)
							{
								if (f.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || f.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
								{
									foreach (var ip in f.GetIPProperties().UnicastAddresses)
									{
										if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
										{
											myIP = ip.Address.ToString();
											break;
										}
									}
								}
							}
						}
						catch
                        {
							// The handler returns after the alert, so neither the IP and date nor
							// the description step runs for this tap.
							AlertDialog.Builder builder1 = new AlertDialog.Builder(this);
							builder1.SetMessage("Can't obtain Network. Please ensure you have an internet connection.");
							builder1.SetPositiveButton(Resource.String.ok, delegate (object sender, DialogClickEventArgs e)
							{
							});
							builder1.Create();
							builder1.Show();
							return;
						}

						g1.IP = myIP;
						g1.date = DateTime.UtcNow;
						g1.Ticked = s.Ticked;

					}

					if (!string.IsNullOrEmpty(g1.Description))
                    {
						if (g1.Ticked == true)
						{
							// Text containing "https" or "http:" is treated as a link, and the
							// part before the first "|" is opened, so "link|||note" opens "link".
							// Other text is shown with its p, li and ul tags removed.
							if (g1.Description.Contains("https") || g1.Description.Contains("http:")) 
							{
								string strb = "";
								if (g1.Description.IndexOf("|") != -1)
								{
									strb = g1.Description.Substring(0, g1.Description.IndexOf("|"));
								}
								else
								{
									strb = g1.Description;
								}
								var uri = Android.Net.Uri.Parse(strb);
								var intent = new Intent(Intent.ActionView, uri);
								this.StartActivity(intent);
							}
							else
							{
								AlertDialog.Builder builder2 = new AlertDialog.Builder(this);
								builder2.SetMessage(g1.Description.Replace("<p>","").Replace("</p>","").Replace("<li>", "").Replace("</li>", "").Replace("<ul>", "").Replace("</ul>", ""));
								builder2.SetPositiveButton(Resource.String.ok, delegate (object sender, DialogClickEventArgs e)
								{
								});
								builder2.Create();
                                builder2.Show();
							}
						}
					}
				};
				section.Add(re);
			}

			// The language number is used as an image prefix only for agency 3246; for example,
			// nLang 1 gives "1GDPRDelete.png". Other agencies use the plain names.
			string langPrefix = Vacancies.nLang.ToString();
			if (Vacancies.nAgency != 3246) { langPrefix = ""; }

			string strMessage = "Are you sure you want to delete your account? This will remove all your details from our system.";
			if (Vacancies.nAgency == 3246)
			{
				// Only nLang 1, 2 and 3 have a translated message; any other value keeps the
				// English one.
				switch (Vacancies.nLang)
				{
					case 1:
						strMessage = "Êtes-vous sûr(e) de vouloir supprimer votre compte? Cela supprimera toutes vos informations de notre système.";
						break;
					case 2:
						strMessage = "Sind Sie sicher, dass Sie Ihren Anschluss löschen möchten? Dies wird alle Details von Ihnen in unserem System entfernen.";
						break;
					case 3:
						strMessage = "Sei sicuro/a che di voler eliminare il tuo profilo? Cio' andrebbe a rimuovere ogni tua informazione dal nostro database";
						break;
				}
			}

			if (Vacancies.signedin)
			{
				// After confirmation, the Unregister request is sent. A non-empty reply marks
				// stored user 1 as signed out, and dismissing the notice calls FinishAffinity. An
				// empty reply shows nothing.
				var deletebutton = new ImageButtonElement(langPrefix + "GDPRDelete.png", () =>
				{
					AlertDialog.Builder builder = new AlertDialog.Builder(this);
					builder.SetMessage(strMessage);
					builder.SetPositiveButton(Resource.String.yes, delegate (object sender, DialogClickEventArgs e)
					{
						var reply = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.agency_guid + "&Request=Unregister&GUID=" + Vacancies.strGUID, null, false);
						if (!string.IsNullOrEmpty(reply))
						{
							User user = User.ReadSafe(1);
							if (user != null)
							{
								user.SignedIn = false;
								Vacancies.signedin = false;
								user.Save();
							}
							AlertDialog.Builder builder1 = new AlertDialog.Builder(this);
							builder1.SetMessage("Your REQUEST has been registered and will be actioned shortly. App will now close.");
							builder1.SetPositiveButton(Resource.String.ok, delegate (object sender1, DialogClickEventArgs e1)
							{
								this.FinishAffinity();
							});
							builder1.Create();
							builder1.Show();
						}
					});
					builder.SetNegativeButton(Resource.String.cancel, delegate (object sender, DialogClickEventArgs e)
					{
					});
					builder.Create();
					builder.Show();
				}, this);

				section.Add(deletebutton);
			}

			var confirmbutton = new ImageButtonElement(langPrefix + "GDPRConfirm.png", () =>
			{
				Boolean bOk = true;
				// Each required item left unticked sets bOk to false. If its description holds
				// "|||", the text after it, for example "Please accept" from "link|||Please
				// accept", gets its own alert.
				foreach (Gdpr g in lst)
				{
					if (g.Required == true && g.Ticked == false)
					{	
						bOk = false;
						string strp = "";		
						if (!string.IsNullOrEmpty(g.Description) && g.Description.IndexOf("|||") != -1)
						{
							strp = g.Description.Substring(g.Description.IndexOf("|||") + 3);
							AlertDialog.Builder builderp = new AlertDialog.Builder(this);
							builderp.SetMessage(strp);
							builderp.SetPositiveButton(Resource.String.ok, delegate (object sender, DialogClickEventArgs e)
							{
							});
							builderp.Create();
							builderp.Show();
						}
					}
				}

				if (bOk == false)
				{
					AlertDialog.Builder builder1 = new AlertDialog.Builder(this);
					builder1.SetMessage("Not all mandatory fields have been selected.");	
					builder1.SetPositiveButton(Resource.String.ok, delegate (object sender, DialogClickEventArgs e)
					{
					});
					builder1.Create();
					builder1.Show();
				}

				if (bOk == true)
				{
					// The stored list carries each item's tick, IP and date. Signed-in users are
					// told to send it with Update Details before the screen closes.
					if (Vacancies.signedin)
                    {
						NSUserDefaults.StandardUserDefaults.SetString(JsonConvert.SerializeObject(lst), "sendGDPR");

						AlertDialog.Builder builder1 = new AlertDialog.Builder(this);
						builder1.SetMessage("Please press Update Details to notify us of your choices.");
						builder1.SetPositiveButton(Resource.String.ok, delegate (object sender, DialogClickEventArgs e)
						{
							this.Finish();
						});
						builder1.Create();
						builder1.Show();
					}
					else
                    {
						NSUserDefaults.StandardUserDefaults.SetString(JsonConvert.SerializeObject(lst), "sendGDPR");
						this.Finish();
					}
				}
				else
				{
					// A failed check removes any list saved earlier under "sendGDPR".
					NSUserDefaults.StandardUserDefaults.RemoveObject("sendGDPR");
				}
			}, this);
			section.Add(confirmbutton);
			Root = root;
		
		}
	}
}
