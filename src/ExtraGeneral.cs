using System;

using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using MonoDroid.Dialog;
using Vici.CoolStorage;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using datamap;
namespace belreria
{
    [Activity(Label = "Extra Details", WindowSoftInputMode = SoftInput.AdjustPan)]
    public class ExtraGeneral : DialogActivity
    {
        private Section main;
        protected override void OnCreate(Bundle bundle)
        {
            InitializeRoot();
            base.OnCreate(bundle);
        }

        protected override void OnPause()
        {
            string strData = "{";
            // Only the first section is saved. Every element in it must be an EntryElement or a
            // PickerElement, or the cast throws.
            foreach (var item in Root.Sections[0])
            {
                // A caption becomes a key by swapping spaces for underscores and adding "txt", so
                // "Post Code" is saved as "txtPost_Code". InitializeRoot reverses this when it
                // rebuilds the fields.
                string sT = "txt" + item.Caption.Replace(" ", "_");
                string sV = (item is EntryElement) ? ((EntryElement)item).Value : ((PickerElement)item).Value;
                strData = strData + "\"" + sT + "\":" + JsonConvert.ToString(sV) + ",";
            }
            // Drops the trailing comma. If the section is empty, this drops the opening brace
            // instead.
            strData = strData.Substring(0, strData.Length - 1) + "}";
            NSUserDefaults.StandardUserDefaults.SetString(strData,"ExtraGeneral");
            base.OnPause();
        }
       
        protected override void OnStop()
        {
            string strData = "{";
            foreach (var item in Root.Sections[0])
            {
                string sT = "txt" + item.Caption.Replace(" ", "_");
                string sV = (item is EntryElement) ? ((EntryElement)item).Value : ((PickerElement)item).Value;
                strData = strData + "\"" + sT + "\":" + JsonConvert.ToString(sV) + ",";
            }
            strData = strData.Substring(0, strData.Length - 1) + "}";
            NSUserDefaults.StandardUserDefaults.SetString(strData, "ExtraGeneral");
            base.OnStop();

        }

        private void InitializeRoot()
        {
            string str = "General";
            if (Vacancies.nAgency == 3283 || Vacancies.nAgency == 3269 || Vacancies.nAgency == 3280)
            {
                str = "Address";
            }
            Root = new RootElement(str);
            main = new Section();
            Root.Add(main);

            string str1 = NSUserDefaults.StandardUserDefaults.StringForKey("ExtraGeneral");
            // For these agencies, the personal fields are forced to "***" so the default branch
            // below leaves them off the form. Address fields keep their saved values.
            if (Vacancies.nAgency == 3283 || Vacancies.nAgency == 3088 || Vacancies.nAgency == 3269 || Vacancies.nAgency == 3280)
            {
                if(String.IsNullOrEmpty(str1))
                {
                    // With nothing saved yet, the form starts with the hidden fields marked "***"
                    // and the address fields empty.
                    str1 = JsonConvert.SerializeObject(new NDData(){txtPostCode = "***",
                        txtFirstName="***", txtLastName="***",txtPhoneNo="***",txtEmail="***",txtBuilding="",
                        txtCity="", txtCounty="",
                        txtDistrict="",txtStreet="" });
                }
                else
                {
                    NDData ndt = JsonConvert.DeserializeObject<NDData>(str1);
                    ndt.txtPostCode = "***";
                    ndt.txtFirstName = "***";
                    ndt.txtLastName = "***";
                    ndt.txtPhoneNo = "***";
                    ndt.txtEmail = "***";
                    str1 = JsonConvert.SerializeObject(ndt);
                }
            }
            // Agency 3188 also hides the job title, using the SpecData shape.
            if (Vacancies.nAgency == 3188)
            {
                if (String.IsNullOrEmpty(str1))
                {
                    str1 = JsonConvert.SerializeObject(new SpecData()
                    {
                        txtPostCode = "***",selJobTitle = "***",
                        txtFirstName = "***", txtLastName = "***", txtPhoneNo = "***", txtEmail = "***", txtBuilding = "",
                        txtCity = "", txtCounty = "", 
                        txtDistrict = "", txtGOCNumber="",txtStreet = ""
                    });
                }
                else
                {
                    SpecData ndt = JsonConvert.DeserializeObject<SpecData>(str1);
                    ndt.txtPostCode = "***";
                    ndt.selJobTitle = "***";
                    ndt.txtFirstName = "***";
                    ndt.txtLastName = "***";
                    ndt.txtPhoneNo = "***";
                    ndt.txtEmail = "***";
                    str1 = JsonConvert.SerializeObject(ndt);
                }
            }

            if (!String.IsNullOrEmpty(str1))
            {
                JContainer obj = JsonConvert.DeserializeObject<JContainer>(str1);
                PickerElement pic = null;
                PickerElement pic2 = null;
                foreach (JToken item in obj)
                {
                    // The key and its value as saved, a value containing ':' included.
                    string[] json1 = new string[] { ((JProperty)item).Name, ((JProperty)item).Value.ToString() };
                    // "txtPost_Code" becomes "Post Code". Any other "txt" inside a key is removed
                    // too.
                    json1[0] = json1[0].Replace("\"", "").Replace("_", " ").Replace("txt", "");
               
                    switch (json1[0])
                    {
                        case "Location":
                            string[] l = CSObject<AttributeItem>.All().Where(x => (x.Attribute.Title == "Location")).Select(x => x.Title).ToArray();
                            PickerElement pic1 = new PickerElement("Location", json1[1].Replace("\"", "").Trim(), l, false);
                            main.Add(pic1);
                            break;
                        case "Job Title":
                            // Agency 3188 has the job title hidden, so no picker is added for it.
                            if (Vacancies.nAgency == 3188) break;
                            string[] s = CSObject<AttributeItem>.All().Where(x => (x.Attribute.Title == "Role")).Select(x => x.Title).ToArray();
                            PickerElement pic5 = new PickerElement("Job Title", json1[1].Replace("\"", "").Trim(), s, false);
                            main.Add(pic5);
                            break;
                        case "Industry":

                            string[] ind = CSObject<Industry>.All().Select(x => x.Title).ToArray();
                            pic = new PickerElement("Industry", json1[1].Replace("\"", "").Trim(), ind, false);
                            main.Add(pic);
                            break;
                        case "Sector":

                            string[] lst2 = CSObject<JobCat>.All().OrderBy(x => x.Title).Select(x => x.Title).ToArray();
                            pic2 = new PickerElement("Sector", json1[1].Replace("\"", "").Trim(), lst2, false);
                            // This relies on "Industry" coming before "Sector" in the saved JSON.
                            // Otherwise pic is still null here.
                            pic.ValueSelected += () =>
                            {
                                // Picking an industry narrows Sector to that industry's job
                                // categories and clears the current sector.
                                Industry sIndustry = CSObject<Industry>.All().Where("Title = @Title", "@Title", pic.Value).FirstOrDefault();
                                lst2 = sIndustry.JobCats.OrderBy(x => x.Title).Select(x => x.Title).ToArray();
                                
                                pic2.Items = lst2;
                                pic2.Value = "";
                            };
                            main.Add(pic2);
                            break;
                        default:
                            if (Vacancies.nAgency == 3283 || Vacancies.nAgency == 3088 || Vacancies.nAgency == 3269 || Vacancies.nAgency == 3280)
                            {
                                // A "***" value marks a field hidden for this agency, so it gets
                                // no entry row.
                                if (json1[1].Replace("\"", "").Trim() != "***")
                                {
                                    main.Add(new EntryElement(json1[0], json1[1].Replace("\"", "").Trim()));
                                }
                            }
                            else if (Vacancies.nAgency == 3188)
                            {
                                if (json1[1].Replace("\"", "").Trim() != "***")
                                {
                                    main.Add(new EntryElement(json1[0], json1[1].Replace("\"", "").Trim()));
                                }
                            }
                            else
                            {
                                main.Add(new EntryElement(json1[0], json1[1].Replace("\"", "").Trim()));
                            }
                            break;
                    }
                }

            }
            else {
                // With no saved data and no agency defaults, the form starts as blank Location,
                // Job Title, Industry and Sector pickers.
                string[] l = CSObject<AttributeItem>.All().Where(x => (x.Attribute.Title == "Location")).Select(x => x.Title).ToArray();
                PickerElement pic1 = new PickerElement("Location", "", l, false);
                main.Add(pic1);


                string[] s = CSObject<AttributeItem>.All().Where(x => (x.Attribute.Title == "Role")).Select(x => x.Title).ToArray();
                PickerElement pic5 = new PickerElement("Job Title", "", s, false);
                main.Add(pic5);

                string[] ind = CSObject<Industry>.All().Select(x => x.Title).ToArray();
                PickerElement pic = new PickerElement("Industry", "", ind, false);
                main.Add(pic);
                string[] lst2 = CSObject<JobCat>.All().OrderBy(x => x.Title).Select(x => x.Title).ToArray();
                PickerElement pic2 = new PickerElement("Sector", "", lst2, false);
                pic.ValueSelected += () =>
                {
                    Industry sIndustry = CSObject<Industry>.All().Where("Title = @Title", "@Title", pic.Value).FirstOrDefault();
                    lst2 = sIndustry.JobCats.OrderBy(y => y.Title).Select(y => y.Title).ToArray();
                    pic2.Items = lst2;
                    pic2.Value = "";
                };
                main.Add(pic2);

            }
        
        }

    }
}
