/*
 * Builds a dialog-style screen that lists brochure entries taken from the local contact store,
 * with one tappable element per contact. MakeRoot runs before the base OnCreate, so Root is
 * already set when the dialog activity builds its view. Tapping an entry does one of two things.
 * If its value has no hpdf- marker, the matching contact opens in ContactItem. If the value holds
 * a link wrapped between hpdf- and -hpdf markers, that link is passed to a view intent. The
 * options menu is handled by Vacancies, and this screen closes after any menu choice.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;
using MonoDroid.Dialog;

namespace belreria
{
    [Activity(Label = "", WindowSoftInputMode = Android.Views.SoftInput.AdjustPan)]
    public class Brochures : DialogActivity
    {

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            // The root is built first so that Root is already assigned when the base OnCreate
            // runs.
            MakeRoot();

            base.OnCreate(bundle);
        }
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            Vacancies.Menus(menu);
            return true;
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            // Vacancies.DoMenu gets the chosen item ID with -1 as its last argument, and this
            // screen then closes whatever was picked.
            Vacancies.DoMenu(this, id, -1);
            Finish();
            return true;
        }
        private void MakeRoot()
        {


            RootElement root = new RootElement("Brochures");

            // All brochures go into one section with an empty title, marked Hidden.
            Section Brochures = new Section("") { Hidden = true };
            // Brochures are the contacts in the category titled "_Internal"; if that category is
            // absent, internalCat is null and the list stays empty.
            datamap.ContactCat internalCat=Vici.CoolStorage.CSObject<datamap.ContactCat>.All().Where("Title ='_Internal'").FirstOrDefault();
            if (internalCat != null)
            foreach (datamap.Contact b in internalCat.Contacts)
            {
                // Be is declared as null first so the click lambda can capture it and read its
                // Value and Caption when the entry is tapped.
                BrochureElement Be = null;
                Be = new BrochureElement(b.Title, b.Body, () =>
                                                      {
                                                          string str=Be.Value;
                                                          // A value without the marker is treated as a plain
                                                          // contact. The contact is looked up again by its
                                                          // caption, and its ID is stored in
                                                          // Vacancies.ContactID before ContactItem starts.
                                                          if (str.IndexOf("hpdf-") == -1)
                                                          {
                                                              Vacancies.ContactID = Vici.CoolStorage.CSObject<datamap.Contact>.List("Title = @Title", "@Title", Be.Caption).FirstOrDefault().ContactID;
                                                              StartActivity(typeof(ContactItem));
                                                              return;
                                                          }
                                                          else
                                                          {
                                                              int n = str.IndexOf("hpdf-");
                                                              int n1 = str.IndexOf("-hpdf");
                                                              string strUrl = str.Substring(n + 5, n1 - n - 5);
                                                              var uri = Android.Net.Uri.Parse(strUrl);
                                                              var pdfIntent = new Intent(Intent.ActionView, uri);
                                                              StartActivity(pdfIntent);
                                                          }
                                                      });
                Brochures.Add(Be);
            }
            root.Add(Brochures);
            Root = root;
        }

    }
}
