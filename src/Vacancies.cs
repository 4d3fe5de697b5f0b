/*
 * Holds the app-wide state of a job-vacancy Android app as static fields on its Application
 * subclass, along with the helpers that every screen calls. Many screens read and write these
 * statics, especially the agency number nAgency, the signed-in GUID, colours, badge counts and
 * feature flags, so changing a default changes behaviour across the app. The helpers translate
 * labels through two string tables and build the job-detail HTML with its action buttons. They
 * also compose filter strings and badge SQL over the local Vici.CoolStorage database, sync
 * availability events with a bookings endpoint, and route menu ids to activities. Regen should run
 * first on start, because it loads signedin, strGUID and the badge counts that the menus and
 * screens then read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Telephony;
using Android.Util;
using Android.Views;
using Android.Widget;
using Dropins;
using Java.Security;
using LinkedINSharp;
using MonoDroid.Dialog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Vici.CoolStorage;
using DialogActivity = MonoDroid.Dialog.DialogActivity;

namespace belreria
{
    /// <summary>
    /// The Application attribute registers this subclass as the process's Application object. Its
    /// constructor therefore runs once per process before any activity, and every static below
    /// lives as long as the process does.
    /// </summary>
    [Application]
    public class Vacancies : Application
    {
        /// <summary>
        /// Picks the display language. Find uses nLang - 1 as an index into the '*'-separated
        /// column 1 of nonstop, and nonstop2 uses nLang directly as an index into its five language
        /// codes. For example, nLang 2 makes Find return the second segment ("Keine Jobs..." for
        /// row 0), and makes nonstop2 send "de_DE|German". A value of 0 leaves labels as passed in.
        /// Values above 4 overrun the language array in nonstop2.
        /// </summary>
        public static int nLang = 2;
        /// <summary>
        /// Set to true by the constructor, so it is true once the process has created this
        /// Application.
        /// </summary>
        public static bool bActive = false;

        public static bool bNeg = true;
        public static ProgressDialog progress = null;

        /// <summary>
        /// Three slots of availability hours, but only slot 0 is read or changed (by m_Hours, Add,
        /// Remove and Update). The whole array is still serialized to the availability file each
        /// time. The m_Hours getter replaces this array with whatever the file holds.
        /// </summary>
        public static List<Time>[] m_Hoursx = new List<Time>[3];
        /// <summary>
        /// Source for Update, which copies its slot 0 into m_Hoursx. It must be assigned before
        /// Update is called.
        /// </summary>
        public static List<Time>[] m_Hoursy;

        public static DateTime lasttime;

        public static bool bSend = false;
        public static bool advance = false;
        public static bool ballowed = false;
        public static bool bPayslip = false;
        public static bool bGDPR = true;

        //expenses
        public static int ExpenseRow = 0;
        public static datamap.ExpenseClaim ExpenseClaim = null;
        public static datamap.Receipt selected = null;
        public static bool bConfirm = false;
        public static string strExtra = "";
        public static bool bInEdit = false;
        public static bool bBInEdit = false;
        public static DateTime ExpenseDate;


        //availability
        public static int nLastScreen = -1;
        /// <summary>
        /// Name of the availability file, opened with Context.OpenFileOutput and OpenFileInput, so
        /// it lives in the app's private file area rather than under strPath.
        /// </summary>
        private static string AvailableFileName = "availability";
        /// <summary>
        /// Name of the expense file, combined with strPath by both ExpenseSave overloads.
        /// </summary>
        private static string ExpenseFileName = "expense";

        /// <summary>
        /// When true, BuildB keeps the current background bitmap and skips loading a new one for
        /// later screens. It is set only by the agency 3023 fallback in BuildB.
        /// </summary>
        public static bool blowmem = false;

        public static datamap.Oppts opp;

        public static string linkedinurl = "";

        /// <summary>
        /// linkedin() creates client and fills requestToken through the out parameter of
        /// RequestAuthorizationToken. The authorization address it returns is kept in dropurl.
        /// </summary>
        public static LinkedINSharp.Model.OAuth.RequestToken requestToken = null;
        public static LinkedINRestClient client = null;
        public static LinkedINSharp.Model.OAuth.AccessToken accessToken2 = null;
        public static string dropurl = "";
        /// <summary>
        /// Regen does its loading only while this is true, and clears it at the end. Setting it
        /// back to true forces the next Regen call to reload the user, badges and status.
        /// </summary>
        public static bool restart = true;

        public static string Twitter = "";
        public static string strLinked = "";
        public static bool bFromAvail = false;
        public static bool bFromcallme = false;

        public static int nBranch = 0;



        /// <summary>
        /// Set by IsPhone from the telephony type. JobLayout uses it to drop the fixed 100px button
        /// width and to pick the smaller image size in layout 5.
        /// </summary>
        public static bool bPhone = false;

        public static CSList<datamap.JobCat> koop = null;

        /// <summary>
        /// Label table used by Find for agency 3246. Column 0 holds the English text and is the
        /// lookup key by default. Column 1 packs four more languages joined with '*', so splitting
        /// on '*' gives up to four segments picked by nLang - 1. The trailing // numbers count the
        /// rows.
        /// </summary>
        public static string[,] nonstop = {
            {"No jobs match your criteria, change filters to extend your search.",
            "Aucune offres ne correspond à vos critères, modifiez les filtres pour étendre votre recherche."+
            "*Keine Jobs entsprechen Ihren Kriterien, ändern Sie den Filter, um Ihre Suche zu erweitern."+
            "*Nessuna offerta di lavoro corrisponde ai tuoi criteri, modifica i criteri per estendere la tua ricerca."+
            "*"
            }, //0
            {"No jobs have been marked as Favourite",
            "Aucune offre n'a été marqué comme favori"+
            "*Keine Jobs wurden als Favorit markiert"+
            "*Nessun lavoro è stato contrassegnato come preferito"+
            "*Žádné Jobs byly označeny jako oblíbené"
            }, //1
            {"You have not Applied for any jobs at this time.",
            "Vous n'avez pas de candidatures pour le moment."+
            "*Sie haben sich zu diesem Zeitpunkt nicht für irgendwelche Jobs angemeldet."+
            "*Al momento non ti sei candidato a nessuna posizione."+
            "*Jste dosud platí pro všechna pracovní místa v tomto okamžiku."
            }, //2
            {"Apply For this Job",
            "Postuler pour cette offre"+
            "*Für diesen Job bewerben"+
            "*Candidati a questo annuncio"+
            "*zájmu o tuto pozici"
            }, //3
            {"Call us Now",
            "Appelez-nous maintenant"+
            "*Rufen Sie uns an"+
            "*Chiamaci ora"+
            "*Zavolejte nám"
            }, //4
            {"Contact Us",
            "Contactez nous"+
            "*Kontaktieren SIE uns"+
            "*Contattaci"+
            "*Kontaktujte nás"
            }, //5
            {"Sign Out",
            "Déconnexion"+
            "*Ausloggen"+
            "*Sign out"+
            "*Odhlásit se"
            }, //6
            {"Update Details",
            "Actualiser"+
            "*Details aktualisieren"+
            "*Aggiorna i dettagli"+
            "*Podrobné informace o aktualizaci"
            }, //7
            {"Sign In",
            "Se connecter"+
            "*Anmelden"+
            "*Accedi"+
            "*Přihlásit se"
            }, //8
            {"Register",
            "S'inscrire"+
            "*Neu registrieren"+
            "*Registrati"+
            "*Registrovat"
            }, //9
            {"cancel",
            "Annuler"+
            "*stornieren"+
            "*Annulla"+
            "*zrušení"
            }, //10
            {"Refine",
            "Affiner"+
            "*Verfeinern"+
            "*raffinare"+
            "*Vylepšit"
            }, //11
            {"Opportunities",
            "Opportunités"+
            "*Vakanzen"+
            "*Opportunità"+
            "*příležitosti"
            }, //12
            {"Profile",
            "Profil"+
            "*Profil"+
            "*Profilo"+
            "*Profil"
            }, //13
            {"Profile & Settings",
            "Paramètres du profil"+
            "*Profileinstellungen"+
            "*Impostazioni e Profilo"+
            "*Profil a nastavení"
            }, //14
            {"Filters",
            "Filtres"+
            "*Filter"+
            "*filtri"+
            "*filtry"
            }, //15
            {"First Name",
            "Prénom"+
            "*Vorname"+
            "*Nome"+
            "*Jméno"
            }, //16
            {"Last Name",
            "Nom de famille"+
            "*Nachname"+
            "*Cognome"+
            "*Příjmení"
            }, //17
            {"Phone No.",
            "No de téléphone"+
            "*Telefon-Nr"+
            "*Telefono"+
            "*Telefonní číslo"
            }, //18
            {"Email Address",
            "Adresse e-mail"+
            "*E-Mail-Addresse"+
            "*Indirizzo email"+
            "*Emailová adresa"
            }, //19
            {"Password",
            "Mot de passe"+
            "*Passwort"+
            "*Password"+
            "*Heslo"
            }, //20
            {"Citizenship",
            "Citoyenneté"+
            "*Staatsangehörigkeit"+
            "*Cittadinanza"+
            "*Občanství"
            }, //21
            {"Nationality",
            "Nationalité"+
            "*Staatsangehörigkeit"+
            "*Nazionalità"+
            "*Národnost"
            }, //22
            {"Your CVs",
            "Vos CV"+
            "*Ihre Lebensläufe"+
            "*Il tuo CV"+
            "*Vaše životopisy"
            }, //23
            {"Back",
            "Retour"+
            "*zurück"+
            "*indietro"+
            "*zadní"
            }, //24
            {"Home",
            "Accueil"+
            "*Menü"+
            "*Home"+
            "*domů"
            }, //25
            {"Favourites",
            "Favoris"+
            "*Favoriten"+
            "*favoriti"+
            "*Oblíbené"
            }, //26
            {"Job Applications",
            "Candidatures"+
            "*Bewerbungen"+
            "*Candidature"+
            "*Žádost o práci"
            }, //27
            {"Messages",
            "Messages"+
            "*Meldungen"+
            "*messaggi"+
            "*zprávy"
            }, //28
            {"About",
            "À propos de nous"+
            "*Über uns"+
            "*Informazioni"+
            "*O nás"
            }, //29
            {"About NonStop",
            "À propos de NonStop"+
            "*Über NonStop"+
            "*A proposito di NonStop"+
            "*o NonStop"
            }, //30
            {"Contact",
            "Contact"+
            "*Kontakt"+
            "*Contatti"+
            "*Kontakt"
            }, //31
            {"Sign in / Register",
            "Connexion / s'inscrire"+
            "*Anmelden / Registrieren"+
            "*Accedi / Registrati"+
            "*Přihlásit se / registrovat"
            }, //32
            {"Visit our website",
            "Visitez notre site Internet"+
            "*Besuchen Sie unsere Webseite"+
            "*Visita il nostro sito"+
            "*Navštívit naši stránku"
            }, //33
           {"Switch All ON/OFF",
            "Allumer/éteindre tous les interrupteurs"+
            "*Schalten Sie alle EIN/AUS"+
            "*Tutte le notifiche ON/OFF"+
            "*Přepnout All ON/OFF"
            }, //34
           {"Share",
            "Partager"+
            "*Teilen"+
            "*Condividi"+
            "*Podíl"
            }, //35
           {"You will begin to receive job alerts from us once you have selected your preferred search options",
            "Vous recevrez des alertes d’emplois par rapport aux critères de recherche sélectionnés"+
                "*Sie werden von uns mit neuen Stellenbeschreibungen kontaktiert, nachdem Sie Ihre Präferenzen für die Suche angegeben haben"+
            "*Riceverai le nostre notifiche non appena ti avrai selezionato le opzioni di ricerca preferite"+
            "*"
            }, //36
           {"Locations",
            "Lieu"+
            "*Standort"+
            "*Luogo"+
            "*"
            }, //37
           {"Sector",
            "Secteur"+
            "*Sektor"+
            "*Settore"+
            "*"
            }, //38
           {"Sectors",
            "Secteur"+
            "*Sektor"+
            "*Settore"+
            "*"
            }, //39
           {"Job Title",
            "Titre de l'Emploi"+
            "*Titel"+
            "*Titolo"+
            "*"
           }, //40
          {"Please update your details to continue.",
            "Veuillez mettre vos informations à jour pour continuer."+
            "*Bitte aktualisieren Sie Ihre Daten um fortzufahren"+
            "*Aggiorna i tuoi dettagli per continuare."+
            "*"
            }, //41

        };


        /// <summary>
        /// Activity that DoMenu finishes before relaunching MainActivity when agencies 3140, 3118
        /// and 3141 toggle the label language. It stays null unless some screen assigns it.
        /// </summary>
        public static Activity Main = null;

        public static bool bLoginView = false;
        public static int CatID = 0;
        /// <summary>
        /// Agency number. It is appended to every API query and chooses per-agency branches in
        /// Find, Menus, DoMenu, BuildB, Salary, GetBadge and CheckDeviceId. It also selects the
        /// Agency record that GetBadge and SendFilters read.
        /// </summary>
        public static int nAgency = 3027;
        public static bool bSalary = true;
        public static int IndustryID = 0;
        public static int StoryID = 0;
        public static int ContactID = 0;
        public static int ExpenseCatID = 0;
        public static int JobID = 0;
        public static int ContactCatID = 0;
        public static int NewsCatID = 0;


        /// <summary>
        /// Number of attributes a job must match in GetBadge's "having count(AttributeId) = {0}". A
        /// value of -1 makes GetBadge reload it from the Agency record, and Regen sets it to -1 for
        /// that reason.
        /// </summary>
        public static int ats = 0;
        public static string current = "";
        public static bool bTableViews = true;
        //bookings stuff
        public static long BookingIndex = -1;

        public static bool bDiag = false;

        /// <summary>
        /// Badge views and their anchor views, shared between screens. Nothing here assigns them.
        /// </summary>
        public static BadgeView bv = null;
        public static BadgeView dv = null;
        public static BadgeView nv = null;
        public static BadgeView ov = null;
        public static View ib = null;
        public static View nb = null;
        public static View ob = null;
        public static View db = null;

        public static string strCitizen = "";
        public static string strCitvalue = "";

        public static datamap.cvresult myCV = null;

        public static int FileAdded = 0;


        public static bool bApplied = false;

        public static bool Success = false;
        public static string strMessage = "";

        //app settings
        public static int nLayout = 2;

        public static int BadgeMargin = 5;

        /// <summary>
        /// Selected vertical. Zero means the default look. Values 1 to 5 index tints, and
        /// strIndustry, as screen - 1, so SelectColors, SelectVert and the non-zero branches of
        /// JobLayout and GetNewBadge need screen to be at least 1.
        /// </summary>
        public static int screen = 0;

        public static int signID = 0;


        public static bool bSocial = false;
        public static bool bLinkedReg = false;


//api stuff
        public static string strIP = "http://203.0.113.10/";
        /// <summary>
        /// Ends in "Agency=". Callers append nAgency followed by "&amp;Request=..." and further
        /// parameters.
        /// </summary>
        public static string strAPI = "http://sqlite.prilara.co.uk/API.aspx?API=IAGENCY&Agency=";
        public static string strProduction = "http://production.prilara.co.uk/api4.aspx?Agency=";
        public static string strProdAPI = "http://production.prilara.co.uk/api5.aspx?Agency=";
        public static string strProdUrl = "http://production.prilara.co.uk/";
        public static string strApp = "https://www.prilara.info/app?refNumber=";
        public static string strCallBack = "http://www.prilara.co.uk";
        public static string strDrop = "http://generate.prilara.co.uk/file.aspx";
        public static string strDropFile = "http://generate.prilara.co.uk/dropfile.aspx";

//bookings stuff
        public static string strRoot = "http://sqlite.prilara.co.uk/";
        public static string strAvailBasic = "http://sqlite.prilara.uk/connexs.aspx";
        public static string strWaiting = "http://bookings.prilara.co.uk/waiting.aspx";

        public static string agency_guid;
        public static string TrackerID;


        /// <summary>
        /// Industry titles matched exactly against Industry.Title by SelectVert. GetNewBadge uses
        /// them in a LIKE pattern. Both pick the entry at screen - 1.
        /// </summary>
        public static string[] strIndustry = { "Aviation", "Construction", "Energy", "Technical" };

        /// <summary>
        /// Hex colour strings indexed by screen - 1. SelectColors parses them, and JobLayout
        /// inlines them into button styles.
        /// </summary>
        public static string[] tints = { "#F58025", "#84B234", "#00B1B0", "#00AFEF", "#862175" };
        //						         orange    green      teal      blue      mauve

        public static string Rate = "14.50";


        /// <summary>
        /// Default tint. The colour fields below are copied from TintColor and TextColor when the
        /// type is first initialised, because Color is a struct. A later change to TintColor
        /// reaches HeadlineColor and ButtonColor only through SelectColors.
        /// </summary>
        public static Color TintColor = Color.ParseColor("#003a65");
        public static Color WindowColorA = Color.ParseColor("#7d103b5c");
        public static Color MenuColor = Color.White;
        public static Color WindowColor = Color.White;
        public static Color TextColor = Color.Black;
        public static Color HeadlineColor = TintColor;
        public static Color ButtonColor = TintColor;
        public static Color TitleColor = TextColor;

        
        /// <summary>
        /// Switches the JobLayout call button label from "Call Me" to "Call Us".
        /// </summary>
        public static bool callus = false; 
        /// <summary>
        /// Flags that decide which buttons JobLayout emits: call, email, tweet, similar, refer.
        /// bForceApply and Category are only declared here.
        /// </summary>
        public static bool bCallme = true;
        public static bool bEmail = false;
        public static bool bTweet = true;
        public static bool bSimilar = false;
        public static bool bRefer = true;
        public static bool bForceApply = false;
        public static string Category = "";




        /// <summary>
        /// When true, SetBackGround paints the shared bitmap background. When false, it fills the
        /// view, and an optional list, with WindowColor instead.
        /// </summary>
        public static bool bImages = true;
        public static bool bWebImages = false;
        public static bool V1 = false;
        public static bool bTemp = false;
        public static bool bTypes = true;
        public static bool bSlider = true;
        public static bool bAvailable = true;
        public static bool bExtra = false;
        public static bool bExtra2 = false;
        public static bool bNick = false;
        public static bool bCitz = false;
        public static bool bNews = true;
        /// <summary>
        /// Menus adds the Filter item only when this is true and the agency is not 3242.
        /// </summary>
        public static bool bFilters;


        public static string dropboxAppKey = "";

        public static datamap.Job currentJob = null;
        public static bool bJob = false;
        public static datamap.Story Item = null;

        public static datamap.JobCat currentCat = null;
        public static int currentCatID = 0;

        /// <summary>
        /// Loaded from the stored User record by Regen. It gates Referrals, Opps, CheckAllowed and
        /// several DoMenu routes, which send signed-out users to a login or profile screen instead.
        /// </summary>
        public static bool signedin = false;

        public static bool bFromAvailable = false;

        public static string host = "sqlite";

        /// <summary>
        /// Plain wrapper over _background. BuildB replaces and recycles it, and SetBackGround hands
        /// it to views.
        /// </summary>
        public static BitmapDrawable background {
            get
            {
                return _background;
            }
            set
            {
                _background = value;
             }
        }

        public static BitmapDrawable _background = null;
        public static BitmapDrawable background2 = null;


        /// <summary>
        /// Only checked for null in BuildB's agency 3023 fallback.
        /// </summary>
        public static BitmapDrawable SelectBg;

        public static bool bSwitch = false;

        public static string strPassword = "";

        /// <summary>
        /// Device identifier sent to the API. CheckDeviceId fills it, either with a hex MD5 of the
        /// Android ID (or of a fresh GUID) or with the literal "website" for some agencies.
        /// </summary>
        public static string DeviceId = "";
        public static string Token = "";



        public static string strLocation = "";
        public static string strPhoneNo = "";
        /// <summary>
        /// Candidate GUID from the stored User record. It is appended to the referral, waiting,
        /// allowed, opportunity and extradata requests and sent as candidate_guid in bookings.
        /// </summary>
        public static string strGUID = "";


		public static int documenttype = 0;
		public static string strJobRef = "";


		/// <summary>
		/// Decide the JobLayout action button. With both false it shows Apply. With cancancel true
		/// and cancelled false it shows Cancel, or the grey Applied button for agency 3075. With
		/// cancelled true it shows neither.
		/// </summary>
		public static bool cancancel = false;
		public static bool cancelled = false;

        public static string AppID = "";



        /// <summary>
        /// Set to true when Regen starts reloading badges, and set to false when GetBadge finishes
        /// computing nBadge.
        /// </summary>
        public static bool Bad = true;



        /// <summary>
        /// Availability returned by the bookings service. DoMenu's availability worker assigns it
        /// just before starting NewAvailability.
        /// </summary>
        public static connex.Availability bookings = null;


        /// <summary>
        /// Cached value of the Synced property. Its initial true is what the property writes into
        /// the store on first access.
        /// </summary>
        public static bool bSynced = true;

        /// <summary>
        /// Set to true when DoMenu opens availability from stored data because Synced was false.
        /// </summary>
        public static bool bEnteredNoSync = false;



        /// <summary>
        /// Deserialized from App.json under strPath by Regen, and only when a User record exists.
        /// </summary>
        public static datamap.statusresult status = null;


        /// <summary>
        /// Badge counts. nBadge comes from GetBadge's SQL (or from "Diary" for agencies 3188 and
        /// 3257). dBadge and oBadge come from the "Diary" and "Opps" keys. newBadge comes from
        /// "NMessage" or from GetNewBadge's story count.
        /// </summary>
        public static int nBadge = 0;
        public static int dBadge = 0;
        public static int newBadge = 0;
        public static int oBadge = 0;

		public static Bitmap[] images = new Bitmap[20];

        /// <summary>
        /// Job-type bit mask. GetBadge overwrites it with Agency.JobtypeSetting when it reloads
        /// ats.
        /// </summary>
        public static int jobsettings = 7;

        /// <summary>
        /// Salary slider bounds used by Salary(). When maxValue equals maxRange, the upper limit is
        /// treated as 99999 so that the top of the slider means no upper limit.
        /// </summary>
        public static double minValue = 0;

        public static double maxValue = 150;
        public static double maxRange = 150;

        public static BitmapFactory.Options options = null;
        /// <summary>
        /// Backing cache for strPath, filled on first read.
        /// </summary>
        public static string _strPath;
        public string strCit = "";

        /// <summary>
        /// Xamarin.Android needs this (IntPtr, JniHandleOwnership) constructor on Application
        /// subclasses to create the managed peer of the Java object. It only marks the app active
        /// and logs.
        /// </summary>
        public Vacancies(IntPtr p, JniHandleOwnership q) : base(p, q)
        {
            bActive = true;
            Console.WriteLine("Producing");
        }

        /// <summary>
        /// Looks up p in column q of toolbar and returns the other column. For example,
        /// Findx("Home") gives "Cartref" and Findx("Cartref", 1) gives "Home". An unmatched p comes
        /// back unchanged. q must be 0 or 1, because other values index past the table's two
        /// columns and throw.
        /// </summary>
        public static string Findx(string p, int q=0)
        {
            int a = 1;
            if (q == 1) a = 0;            
            for (int i = 0; i <toolbar.GetLength(0); i++)
            {
                if (toolbar[i, q] == p)
                     return toolbar[i, a]; 
            }
            return p;
        }

        /// <summary>
        /// Translates a label according to the agency. Agency 3140 uses toolbar in the direction
        /// chosen by nIRet, agency 3246 uses the nonstop table with nLang, and agency 3168 renames
        /// a few labels. Any other agency, or a label that is not found, returns p unchanged. Menus
        /// passes most item titles through here.
        /// </summary>
        public static string Find(string p, int q=0)
        {
            int a = 0;
            // Searches the column opposite to the one returned. With "Switch" on (nIRet 1),
            // Find("Home") searches column 0 and returns "Cartref". With it off, English labels
            // find no match in column 1 and fall through unchanged.
            if (nIRet == 1) a = 0;
            else a = 1;

            if (nAgency == 3140)
            {
                for (int i = 0; i < toolbar.GetLength(0); i++)
                {
                    if (toolbar[i, a] == p)
                        return toolbar[i, nIRet];
                }
            }
            if (nAgency == 3246)
            {
                for (int i = 0; i < nonstop.GetLength(0); i++)
                {
                    // Matches p against column q, which defaults to the English column 0. The
                    // translation always comes from column 1 split on '*'. For example, with nLang
                    // 1, Find("Back") returns "Retour".
                    if (nonstop[i, q] == p)
                    {
                        if (nLang > 0)
                        {
                            var g = nonstop[i, 1].Split(new[] {'*'});
                            var l = g[nLang - 1];
                            Console.WriteLine(p + " -- " + l);
                            return l;
                        }
                        return p;
                    }
                }
            }
            // For agency 3168 only, relabels the British spelling and the job list titles before
            // returning.
            if ((nAgency == 3168) && (p == "Favourites")) p = "Favorites";
            if (nAgency == 3168)
            {
                if ((p == "Jobs")||(p=="Latest Jobs")) p = "Current Opportunities";
            }

            return p;
        }

        
        /// <summary>
        /// Returns 1 when the "Switch" flag is set in NSUserDefaults and 0 otherwise. It is read on
        /// every access rather than cached, so a toggle in DoMenu takes effect on the next Find.
        /// </summary>
        public static int nIRet 
        {
            get
            {
                var swop = NSUserDefaults.StandardUserDefaults.BoolForKey("Switch");
                if (swop)
                {
                    return 1;
                }   
                
                return 0;
            }
        }

        /// <summary>
        /// Builds the "My Referrals" list. When signed in, it fetches the referral JSON and adds
        /// one row per referral, labelled with its short date and showing first and last name. If
        /// the user is signed out or GetWeb returns null or empty text, the root comes back with no
        /// section. A JSON parse error is not caught here.
        /// </summary>
        public static RootElement Referrals()
        {
            
            RootElement root = null;
            root = new RootElement("My Referrals");

            if (signedin)
            {
                var result = GetWeb(strAPI + nAgency + "&Request=Referrals&GUID=" + strGUID + "&Date=2015-12-14");

                if (!string.IsNullOrEmpty(result))
                {
                    var jso = JsonConvert.DeserializeObject<datamap.extrareferral>(result);
                    var sec = new Section("");

                    foreach (datamap.referral e in jso.data)
                    {
                        var element = new StringElement(e.Date.ToShortDateString(), e.First_Name + " "+ e.Last_Name);
                        element.color = Color.Black;
                        sec.Add(element);
                    }
                    root.Add(sec);
                }
            }
            return root;
        }


        /// <summary>
        /// Overwrites the private availability file with av. FileCreationMode.Private replaces any
        /// previous contents.
        /// </summary>
        static void Availability(string av)
        {
            using ( var sw = new StreamWriter(Application.Context.OpenFileOutput(AvailableFileName, FileCreationMode.Private)))
            {
                sw.Write(av);
            }         
        }

        /// <summary>
        /// Returns the whole availability file, or "" when it cannot be opened or read, for example
        /// before the first write.
        /// </summary>
        static string Availability()
        {
            try
            {
                using (var sr = new StreamReader(Application.Context.OpenFileInput(AvailableFileName)))
                {
                    return sr.ReadToEnd();
                }
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Writes av to the expense file under strPath, replacing what was there. The parameterless
        /// overload below reads it back, returning "" on any failure.
        /// </summary>
        public static void ExpenseSave(string av)
        {
            using (var sw = new StreamWriter(System.IO.Path.Combine(strPath, ExpenseFileName)))
            {
                sw.Write(av);
            }
        }

        public static string ExpenseSave()
        {
            try
            {
                using (var sr = new StreamReader(System.IO.Path.Combine(strPath, ExpenseFileName)))
                {
                    return sr.ReadToEnd();
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// The getter reloads the availability file on every access and replaces m_Hoursx with its
        /// contents. When nothing usable is read it builds a fresh three-slot array with only slot
        /// 0 filled. The setter stores the list in slot 0 and rewrites the file with the whole
        /// array.
        /// </summary>
        public static List<Time> m_Hours
        {
            get
            {
                m_Hoursx = JsonConvert.DeserializeObject<List<Time>[]>(Availability());
                
                if (m_Hoursx == null)
                {
                    m_Hoursx = new List<Time>[3];
                    m_Hoursx[0] = new List<Time>();
                }
                return m_Hoursx[0];
            }
            set
            {

                m_Hoursx[0] = value;
                Availability(JsonConvert.SerializeObject(m_Hoursx));

            }
            
        }

        /// <summary>
        /// Removes h from slot 0 using List equality for Time and persists the array. Slot 0 must
        /// already exist, which reading m_Hours first guarantees, because the initial static array
        /// has all three slots null.
        /// </summary>
        public static void Remove(Time h)
        {
            m_Hoursx[0].Remove(h);
            Availability(JsonConvert.SerializeObject(m_Hoursx));
        }

        /// <summary>
        /// Appends h to slot 0 and rewrites the availability file. It has the same precondition as
        /// Remove: slot 0 must have been created by the m_Hours getter.
        /// </summary>
        public static void Add (Time h)
        {
            m_Hoursx[0].Add(h);
            Availability(JsonConvert.SerializeObject(m_Hoursx));
            
        }

        /// <summary>
        /// Replaces slot 0 with m_Hoursy's slot 0 (the same list object, not a copy) and persists.
        /// It throws if m_Hoursy was never assigned.
        /// </summary>
        public static void Update()
        {
            m_Hoursx[0] = m_Hoursy[0];
            Availability(JsonConvert.SerializeObject(m_Hoursx));
        }
        /// <summary>
        /// One-time start-up load. It marks badges stale, forces GetBadge to reread the agency's
        /// attribute count, refreshes both badge counts and the device id, then restores the
        /// session from User record 1. Because restart is cleared at the end, later calls do
        /// nothing until something sets restart to true again.
        /// </summary>
        public void Regen(Activity act)
        {
            if (restart)
            {
                
                Bad = true;
                ats = -1;
                GetBadge();
                GetNewBadge();
                CheckDeviceId(this);

                // ReadSafe returns null when no User record 1 exists. In that case the signed-in
                // state, GUID and status are left as they are.
                var u = CSObject<datamap.User>.ReadSafe(1);
                if (u != null)
                {
                    signedin = u.SignedIn;
                    strGUID = u.GUID;
                    strCitvalue = u.Citizenship;


                    string json = "";
                    // App.json is read only when it exists. Empty contents leave status untouched.
                    string file = System.IO.Path.Combine(strPath, "App.json");
                    if (File.Exists(file))
                    {
                        using (StreamReader sr = new StreamReader(file))
                        {
                            json = sr.ReadToEnd();
                            sr.Close();
                        }
                    }

                    if (!string.IsNullOrEmpty(json))
                    {
                        status = JsonConvert.DeserializeObject<datamap.statusresult>(json);
                    }
                }
                restart = false;
            }
        }

        /// <summary>
        /// Loads the background bitmap for the current screen. Screen 0 uses "mainBg.png" and
        /// screen n uses "B" + n + "mainBg.png", so screen 2 loads "B2mainBg.png". Agencies 3023,
        /// 3079 and 3061 keep their existing background on screen 0. nLastScreen prevents reloading
        /// for a screen that is already built.
        /// </summary>
        public static void BuildB(Activity act)
        {
            string prefix = "B";
            var num = screen.ToString();

            if (num == "0")
            {
                prefix = "";
                num = "";
                if ((nAgency == 3023) || (nAgency == 3079)||( nAgency == 3061)) return;
            }
            try
            {
                // Reloading the same screen is skipped. Any exception below still records the
                // screen, so a failed load is not retried until the screen changes.
                if (screen == nLastScreen) return;
                if (background != null && background.Bitmap != null)
                {
                    // The old bitmap is recycled before the new one is made, so only one full
                    // background stays in memory. With blowmem set, the current bitmap is kept and
                    // no new one is loaded.
                    if (!blowmem)
                    {
                        background.Bitmap.Recycle();
                        background = null;
                    }
                    else
                    {
                        nLastScreen = screen;
                        return;
                    }
                }
                background= new BitmapDrawable(helper.LayoutImage(act, prefix + num + "mainBg.png"));
                // Agency 3269 also loads a second bitmap, which SetBackGround uses instead of
                // background.
                if (nAgency == 3269) background2 = new BitmapDrawable(helper.LayoutImage(act, prefix + num + "mainBg2.png"));
                
                // For agency 3023, a screen image with no bitmap is replaced by the shared
                // "BmainBg.png", and blowmem is set so that later screens keep this one.
                if ((background.Bitmap == null) && (nAgency == 3023) && SelectBg != null)
                {
                    background = new BitmapDrawable(helper.LayoutImage(act, "BmainBg.png"));
                    blowmem = true;
                }
                nLastScreen = screen;
            }
            catch (Exception)
            {
                nLastScreen = screen;
                background = null;
            }
        }


        /// <summary>
        /// Encodes the category and attribute visibility as '!'-terminated segments. Each segment
        /// lists whichever side is shorter. "JCF" lists hidden category ids, "JCO" lists visible
        /// ones, and "JCO!" alone means all are visible. Attribute segments follow the same rules
        /// with "AIF"/"AIO" and the attribute id. It returns "" if the agency record is missing.
        /// </summary>
        public static string SendFilters()
        {
            var ag = CSObject<datamap.Agency>.ReadSafe(nAgency);
            if (ag == null) return "";
            string strSearch = "";

			int all = ag.JobCats.CountFast;
            CSList < datamap.JobCat> vis = ag.JobCats.Where("Visible = 1");
            CSList < datamap.JobCat> notvis = ag.JobCats.Where("Visible = 0");
			

            // Example: with five categories where only id 7 is hidden, this gives "JCF,7!". With
            // one visible category, id 3, out of five, the else branch gives "JCO,3!". Equal
            // counts take the else branch. Zero categories count as all visible and give "JCO!".
            if (vis.CountFast > notvis.CountFast && vis.CountFast != all)
            {
                strSearch = "JCF";
                foreach (var j in notvis)
                {
                    strSearch += "," + j.CatID.ToString();
                }
                strSearch += "!";
            }
            else if (all == vis.CountFast)         strSearch = "JCO!";
            else          
            {
                strSearch = "JCO";
                foreach (var j in vis)
                {
                    strSearch += "," + j.CatID.ToString();
                }
                strSearch += "!";
            }

			// Each attribute appends its own segment after the category segment. For example,
			// attribute 4 with item 9 hidden out of three gives "AIF,4,9!", and the segments run
			// on with no separator other than '!'.
			foreach (var j in ag.Attributes)
            	{
                int all2 = j.AttributeItems.CountFast;
                CSList < datamap.AttributeItem> vis2 = j.AttributeItems.Where("Visible = 1");
                CSList < datamap.AttributeItem> notvis2 = j.AttributeItems.Where("Visible = 0");

            	if (vis2.CountFast > notvis2.CountFast && vis2.CountFast != all2)
                	{
                    strSearch += "AIF," + j.AttributeID.ToString();
                    foreach (var k in notvis2)
                    {
                        strSearch+=","+k.AttributeItemID.ToString();
                    }
                    strSearch+="!";
                	}
            	else if (all2 == vis2.CountFast)         strSearch+="AIO,"+j.AttributeID.ToString() + "!";
            	else
            	{
                    strSearch += "AIO," + j.AttributeID.ToString();
                    foreach (var k in vis2)
                    {
                        strSearch += "," + k.AttributeItemID.ToString();
                    }
                    strSearch += "!";
            	}
            	}

            return strSearch;
        }

        /// <summary>
        /// Wraps the job text strText in HTML with action buttons. nLayout picks the style, except
        /// that agencies 3002, 3085 and 3110 always use style 1. Every button is a link or click to
        /// the same address and differs only in its fragment (#apply, #cancel, #callme, #refer,
        /// #tweet, #email, #similar). Unknown layout numbers return "".
        /// </summary>
        public static string JobLayout(string strText, string strLinked)
        {
            int z = nLayout;
            if ((nAgency == 3002)||(nAgency == 3085)||(nAgency == 3110)) z = 1;

            switch (z)
            {
                case 1:
                case 8:
                case 9:
                case 10:
                    {
                        var t = "";
                        // The button colour is the screen tint, or TintColor written as hex.
                        // ToArgb, formatted with "x", gives eight hex digits for an opaque colour,
                        // and Substring(2) drops the alpha byte. For example, #003a65 becomes
                        // "FF003A65" and then "#003A65".
                        if (screen != 0) t = tints[screen - 1];
                        else t = "#" + TintColor.ToArgb().ToString("x").ToUpper().Substring(2);
                        var s2 = "";
                        // On non-phones each button gets a fixed 100px width. On phones the table
                        // cells size themselves.
                        if (!bPhone) s2 = "Width: 100px";
                        string button = @"style=""background-color:" + t + ";color: #ffffff; border: 1px solid #000000;" + s2 + @"""";


                        string c3 = "";
                        // Apply is shown until the job can be cancelled or is cancelled. Cancel
                        // replaces it while cancancel is set, and nothing is shown once cancelled.
                        if ((!cancancel) && (!cancelled))
                        {
                            c3 = "<INPUT " + button + @" class='button' TYPE=""BUTTON"" VALUE=""Apply"" ONCLICK=""window.location.href='http://www.prilara.co.uk/#apply'"">";
                        }
                        else if (!cancelled)
                        {
                            // Agency 3075 shows a grey "Applied" button with no click action
                            // instead of Cancel.
                            if (nAgency == 3075)
                            {
                                c3 = @"<INPUT style=""background-color:grey;color: #ffffff; border: 1px solid #000000;" + s2 + @"""" + " class='button' TYPE=\"BUTTON\" VALUE=\"Applied\" >";
                            }
                            else
                            {
                                c3 = "<INPUT " + button + @" class='button' TYPE=""BUTTON"" VALUE=""Cancel"" ONCLICK=""window.location.href='http://www.prilara.co.uk/#cancel'"">";
                            }
                        }


                        string callme = "Call Me";
                        if (callus) callme = "Call Us";
                        var cm = "";
                        if (bCallme)
                            cm = "<INPUT " + button + @" class='button' TYPE=""BUTTON"" VALUE=""" + callme +
                                 @""" ONCLICK=""window.location.href='http://www.prilara.co.uk/#callme'"">";

                        var be = "";
                        if (bRefer)
                            be = "<INPUT " + button + @" class='button' TYPE=""BUTTON"" VALUE=""Refer"" ONCLICK=""window.location.href='http://www.prilara.co.uk/#refer'"">";

                        // The buttons sit in a centred one-row table above the text, and the Tweet
                        // button is always present in this layout. The font colour uses the same
                        // alpha-stripping hex conversion as the buttons.
                        return "<html><body><font color='#" + TextColor.ToArgb().ToString("x").ToUpper().Substring(2) + "'>" +

                               "<table align=\"center\"><tr><td>" + cm + "</td><td>" + c3 + "</td><td>" + be +
                               "</td><td> <INPUT " + button + @" class='button' TYPE=""BUTTON"" VALUE=""Tweet"" ONCLICK=""window.location.href='http://www.prilara.co.uk/#tweet'"">" +
                               "</td></tr></table><br/>" + strText +
                               "</font></body></html>";
                    }
                case 2:
                case 6:
                case 7:
                    {
                        // Layouts 2, 6 and 7 stack 268x39 image links from the app's assets under
                        // the text, each in its own paragraph, in the order apply/cancel, call,
                        // refer, email, similar, tweet.
                        var butts = "<center>";

                        if ((!cancancel) && (!cancelled))
                        {
                            butts += @"<p><a href='http://www.prilara.co.uk/#apply'><img src='file:///android_asset/apply.png'  width='268' height='39' border='0'></a></p>";
                        }
                        else if (!cancelled)
                        {
                            butts += @"<p><a href='http://www.prilara.co.uk/#cancel'><img src='file:///android_asset/cancel.png'  width='268' height='39' border='0'></a></p>";
                        }

                        if (bCallme)
                            butts += @"<p ><a href='http://www.prilara.co.uk/#callme'><img src='file:///android_asset/callme.png' width='268' height='39' border='0' /></a></p>";

                        if (bRefer)
                            butts += @"<p ><a href='http://www.prilara.co.uk/#refer'><img src='file:///android_asset/refer.png' width='268' height='39' border='0' /></a></p>";
                        if (bEmail)
                            butts += @"<p ><a href='http://www.prilara.co.uk/#email'><img src='file:///android_asset/email.png' width='268' height='39' border='0' /></a></p>";
                        // Similar is offered only when a linked URL was passed in. Both similar
                        // and tweet close the centre block and add blank lines after themselves.
                        if (bSimilar & !string.IsNullOrEmpty(strLinked))
                            butts +=
                                @"<p ><a href='http://www.prilara.co.uk/#similar'><img src='file:///android_asset/similar.png' width='268' height='39' border='0' /></a></p></center><br/><br/><br/><br/><br/>";
                        if (bTweet)
                            butts +=
                                @"<p ><a href='http://www.prilara.co.uk/#tweet'><img src='file:///android_asset/tweet.png' width='268' height='39' border='0' /></a></p></center><br/><br/><br/><br/><br/>";

                        return "<html><body><font color='#" + TextColor.ToArgb().ToString("x").ToUpper().Substring(2) +
                               "'>" + strText + "</font>" + butts +
                               "</body></html>";
                    }
                case 5:
                    {
                        // Layout 5 puts one row of image buttons above the text, at 150x60 or at
                        // 90x36 on phones. The call button is added here regardless of bCallme.
                        string button1 = @"width='150' height='60' ";
                        if (bPhone)
                        {
                            button1 = " width='90' height='36' ";
                        }

                        var butts = "<center>";

                        if ((!cancancel) && (!cancelled))
                        {
                            butts += @"<p><a href='http://www.prilara.co.uk/#apply'><img src='file:///android_asset/apply.png' " +
                                     button1 + @"  border='0'></a>&nbsp;";
                        }
                        else if (!cancelled)
                        {
                            butts += @"<a href='http://www.prilara.co.uk/#cancel'><img src='file:///android_asset/cancel.png' " +
                                     button1 + @" border='0'></a>&nbsp;";
                        }

                        butts +=
                            @"<a href='http://www.prilara.co.uk/#callme'><img src='file:///android_asset/callme.png' " +
                            button1 + @" border='0' /></a>&nbsp;";
                        if (bRefer)
                            butts +=
                                @"<a href='http://www.prilara.co.uk/#refer'><img src='file:///android_asset/refer.png' " +
                                button1 + @" border='0' /></a></p></center><br/>";

                        // Unlike the other layouts, the buttons come before the coloured text.
                        return "<html><body>" + butts + "<font color='#" + TextColor.ToArgb().ToString("x").ToUpper().Substring(2) +
                               "'>" + strText + "</font></body></html>";
                    }
                case 3:
                    {
                        // Same table layout as case 1, except that screen 0 uses ButtonColor
                        // instead of TintColor and there is no agency 3075 Applied variant.
                        var t = "";
                        if (screen != 0) t = tints[screen - 1];
                        else t = "#" + ButtonColor.ToArgb().ToString("x").ToUpper().Substring(2);
                        var s2 = "";
                        if (!bPhone) s2 = "Width: 100px";
                        string button = @"style=""background-color:" + t + ";color: #ffffff; border: 1px solid #000000;" + s2 + @"""";


                        string c3 = "";
                        if ((!cancancel) && (!cancelled))
                        {
                            c3 = "<INPUT " + button + @" class='button' TYPE=""BUTTON"" VALUE=""Apply"" ONCLICK=""window.location.href='http://www.prilara.co.uk/#apply'"">";
                        }
                        else if (!cancelled)
                        {
                            c3 = "<INPUT " + button + @" class='button' TYPE=""BUTTON"" VALUE=""Cancel"" ONCLICK=""window.location.href='http://www.prilara.co.uk/#cancel'"">";
                        }

                        string callme = "Call Me";
                        if (callus) callme = "Call Us";
                        string cm = "";
                        string be = "";
                        if (bRefer)
                            be = "<INPUT " + button + @" class='button' TYPE=""BUTTON"" VALUE=""Refer"" ONCLICK=""window.location.href='http://www.prilara.co.uk/#refer'"">";

                        if (bCallme)
                            cm = "<INPUT " + button + @" class='button' TYPE=""BUTTON"" VALUE=""" + callme + @""" ONCLICK=""window.location.href='http://www.prilara.co.uk/#callme'"">";

                        return "<html><body><font color='#" + TextColor.ToArgb().ToString("x").ToUpper().Substring(2) + "'>" +
                               "<table align=\"center\"><tr><td>" + cm + "</td><td>" + c3 + "</td><td>" + be + "</td><td> <INPUT " + button + @" class='button' TYPE=""BUTTON"" VALUE=""Tweet"" ONCLICK=""window.location.href='http://www.prilara.co.uk/#tweet'"">" +
                               "</td></tr></table><br/>" +
                               strText +
                               "</font></body></html>";
                    }
                default:
                   return "";
               
            }
        }

        /// <summary>
        /// Starts the LinkedIn OAuth flow. It chooses the key pair (agency 3023 uses its own),
        /// creates the REST client, and requests a token with the callback address. The request
        /// token is left in requestToken and the authorization address in dropurl, both for later
        /// steps.
        /// </summary>
        public static void linkedin()
        {
            var secret = "YOUR_LINKEDIN_SECRET";
            var key = "YOUR_LINKEDIN_API_KEY";
            if (nAgency == 3023)
            {
                key = "YOUR_ALT_LINKEDIN_API_KEY";
                secret = "YOUR_ALT_LINKEDIN_SECRET";
            }
            var uri = new Uri(strCallBack);
            client = new LinkedINRestClient(key, secret);
            dropurl = client.RequestAuthorizationToken(uri, out requestToken).ToString();
        }

        /// <summary>
        /// A phone type of None means the device has no telephony radio, so tablets come out as not
        /// phones. The result is also cached in bPhone for JobLayout.
        /// </summary>
        public static bool IsPhone(Context ct)
        {
            TelephonyManager tm = ct.GetSystemService(Context.TelephonyService) as TelephonyManager;
            bPhone = tm.PhoneType != PhoneType.None;
            return bPhone;
        }

        /// <summary>
        /// Lowers the job badge by one for any job. The id passed in is not consulted.
        /// </summary>
        public static void reduceforjob(int jobid)
        {
            nBadge--;
        }


        /// <summary>
        /// Sends the registration extras for the agency that uses the nonstop labels. It reads the
        /// saved form choices and GDPR consents from NSUserDefaults, fills a datamap.nonstop, and
        /// posts its JSON as the "ExtraData" form field through uploadWeb. The response is
        /// discarded, so failures are silent.
        /// </summary>
        public static void nonstop2(string strFirst, string strLast, string strEmailaddress, string strPhone)
        {
            var strNat = NSUserDefaults.StandardUserDefaults.StringForKey("sendGDPR");

            var n = new datamap.nonstop();
            string strJob = NSUserDefaults.StandardUserDefaults.StringForKey("txtJobTitle");
            string strSec= NSUserDefaults.StandardUserDefaults.StringForKey("selSector");
            string strLoc= NSUserDefaults.StandardUserDefaults.StringForKey("selLocation");
            string strCoun=  NSUserDefaults.StandardUserDefaults.StringForKey("selCountry");
            string strRol = NSUserDefaults.StandardUserDefaults.StringForKey("Role");
            string strSub = NSUserDefaults.StandardUserDefaults.StringForKey("Subsite");
            // Missing keys default to an empty JSON array, so each deserialize below yields an
            // empty array rather than null and the GDPR loop always has a list.
            if (string.IsNullOrEmpty(strRol)) strRol = JsonConvert.SerializeObject(new string[0]);
            if (string.IsNullOrEmpty(strLoc)) strLoc = JsonConvert.SerializeObject(new string[0]);
            if (string.IsNullOrEmpty(strSec)) strSec = JsonConvert.SerializeObject(new string[0]);
            if (string.IsNullOrEmpty(strNat)) strNat = JsonConvert.SerializeObject(new datamap.Gdpr[0]);
            if (string.IsNullOrEmpty(strSub)) strSub = "App";
            
            var lang = new[] {"en_GB|English", "fr_FR|French", "de_DE|German", "it_IT|Italian", "cs_CS|Czech"};

            n.txtFirstName = strFirst;
            n.txtLastName = strLast;
            n.txtEmail = strEmailaddress;
            n.txtPhoneNo = strPhone;
            n.selNationality = strCoun;
            n.txtJobTitle = strJob;
            n.roles = JsonConvert.DeserializeObject<string[]>(strRol);
            n.selSector = JsonConvert.DeserializeObject<string[]>(strSec);
            n.selLocation = JsonConvert.DeserializeObject<string[]>(strLoc);
            n.txtSubsite = strSub;
            // Index nLang into the five language codes. For example, nLang 1 sends "fr_FR|French".
            n.selPreferredLanguage = lang[nLang];
            var gs =JsonConvert.DeserializeObject<List<datamap.Gdpr>>(strNat);
            var ja = new JArray();
            // Each consent becomes a four-item array [id, ticked, IP, timestamp]. For example, id
            // 3 ticked on a given date and time gives ["3", true, ip, "yyyy-MM-dd HH:mm:ss"].
            foreach (datamap.Gdpr g in gs)
            {
                var jn = new JArray();
                jn.Add(g.ID.ToString());
                jn.Add(g.Ticked);
                jn.Add(g.IP);
                jn.Add(g.date.ToString("yyyy-MM-dd HH:mm:ss"));
                ja.Add(jn);
            }
            n.GDPR = ja;
            
            var strJson = JsonConvert.SerializeObject(n);
            uploadWeb(strAPI + nAgency + "&Request=extradata&GUID=" + strGUID + "&DeviceMD5=" + DeviceId, "ExtraData", strJson, true);
        }

        /// <summary>
        /// Polls the waiting endpoint for new counts since the last poll. Updates record 2 holds
        /// the last poll time and is seeded from record 1 the first time. The server's sTime is
        /// saved back as the next start point. It returns false on an empty reply or on any
        /// exception, including a missing record 1, and true otherwise.
        /// </summary>
        public static bool CheckWaiting()
        {
            try
            {
                var u = CSObject<datamap.Updates>.ReadSafe(1);
                var w = CSObject<datamap.Updates>.ReadSafe(2);
                if (w == null)
                {
                    w = CSObject<datamap.Updates>.New();
                    w.Updated = u.Updated;
                    w.Version = 0;
                    w.Save();
                }
                // The stored time is formatted with milliseconds and a literal 'Z' appended. It is
                // not converted to UTC first.
                var url = strWaiting + "?Agency=" + nAgency + "&Date=" + w.Updated.ToString("yyyy-MM-ddTHH:mm:ss.fffZ") + "&GUID=" + strGUID;
                var txt = GetWeb(url, null, false);
                if (string.IsNullOrEmpty(txt)) return false;
                var jcc = JsonConvert.DeserializeObject<Waiting>(txt);
                w.Updated = jcc.sTime;
                w.Save();
                // Each count is stored only when non-zero, so a poll with nothing new keeps the
                // previous counts. The alert text is rewritten only when it changed.
                if (jcc.nMessages != 0)
                {
                    NSUserDefaults.StandardUserDefaults.SetInt(jcc.nMessages, "NMessage");
                    if (NSUserDefaults.StandardUserDefaults.StringForKey("alert") != jcc.Message)
                        NSUserDefaults.StandardUserDefaults.SetString(jcc.Message, "alert");
                }
                if (jcc.nOpps != 0)
                {
                    NSUserDefaults.StandardUserDefaults.SetInt(jcc.nOpps, "Opps");
                }
                if (jcc.nBookings != 0)
                {
                    NSUserDefaults.StandardUserDefaults.SetInt(jcc.nBookings, "Diary");
                }
                // The badge total includes nNews, but it is written only when messages, bookings
                // or opportunities are non-zero. For example, 2 messages, 1 booking and 3 news
                // items store 6. News alone stores nothing.
                if (jcc.nMessages + jcc.nBookings + jcc.nOpps != 0)
                {
                    NSUserDefaults.StandardUserDefaults.SetInt(jcc.nNews + jcc.nOpps + jcc.nBookings + jcc.nMessages ,"Badge");
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Asks the server whether the signed-in candidate is allowed. A network failure returns
        /// early and leaves ballowed and the stored "Allowed" flag unchanged. Any reply other than
        /// "yes", in any letter case and with no surrounding whitespace, stores false.
        /// </summary>
        public static void CheckAllowed()
        {
            if (!signedin) return;

            byte[] result;
            var strUrl = strProdUrl + "allowed.aspx?Agency=" + nAgency +
                           "&GUID=" + strGUID;
            try
            {
                using (var client = new WebClient())
                {
                    result = client.DownloadData(strUrl);
                }
            }
            catch
            {
                return;
            }
            ballowed = false;
            if ((new UTF8Encoding()).GetString(result).ToUpper() == "YES")
                    ballowed = true;
            
            NSUserDefaults.StandardUserDefaults.SetBool(ballowed,"Allowed");
            return;
        }

        /// <summary>
        /// Takes the tint for the current screen and resets headline and button colours to it, on a
        /// white window with black text. screen must be 1 to 5.
        /// </summary>
        public static void SelectColors()
        {
            TintColor = Color.ParseColor(tints[ screen - 1]);
            HeadlineColor = TintColor;
            ButtonColor = TintColor;
            WindowColor = Color.White;
            TextColor = Color.Black;
        }

        /// <summary>
        /// With images on, the view gets the shared bitmap, or background2 for agency 3269. The
        /// optional list is not touched in that case. Otherwise both get the plain WindowColor.
        /// </summary>
        public static void SetBackGround(View v, ListView ListView = null)
        {
            if (bImages)
            {
                if (nAgency == 3269)
                {
                    v.SetBackgroundDrawable(background2);
                    return;
                }
                v.SetBackgroundDrawable(background);
                return;
            }
            
            
            if (ListView != null) ListView.SetBackgroundColor(WindowColor);
            v.SetBackgroundColor(WindowColor);
            
            
        }

        /// <summary>
        /// Builds the opportunities list for the signed-in candidate, with one OpportunityElement
        /// per item, each bound to the given activity. Parse errors are swallowed, so rows added
        /// before a failure stay. The single section is always added, so an empty or failed fetch
        /// shows an empty list.
        /// </summary>
        public static RootElement Opps(DialogActivity who)
        {
            RootElement root = new RootElement("Opportunities");
            var sec = new Section("");

            if (signedin)
            {
                var result = GetWeb("http://bookings.prilara.co.uk/opps.aspx?ID=" + strGUID + "&GUID=" + agency_guid);

                if (!string.IsNullOrEmpty(result))
                {
                    List<datamap.Oppts> opps = null;
                    try
                    {
                        opps = JsonConvert.DeserializeObject<List<datamap.Oppts>>(result);

                        for (int b = 0; b < opps.Count; b++)
                        {
                            var be = new OpportunityElement(opps[b], who);
                            sec.Add(be);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            root.Add(sec);
            return root;
        }

        /// <summary>
        /// Restricts visible job categories to the industry of the current screen. For example,
        /// screen 2 looks up the Industry titled "Construction". Each JobCat is then marked visible
        /// only if it belongs to that industry, and all are saved in one transaction. If no
        /// Industry matches, visibility is left unchanged, although bSwitch is still cleared.
        /// </summary>
        public static void SelectVert()
        {
            bSwitch = false;
            CSList<datamap.Industry> ind = null;
            ind = CSObject<datamap.Industry>.All().Where(item => item.Title == strIndustry[screen-1]);
            if (ind.Count == 0) return;
            var n = ind[0].IndustryID;
            var jc = CSObject<datamap.JobCat>.All();
            using (CSTransaction t = new CSTransaction(System.Data.IsolationLevel.ReadCommitted))
            {
                foreach (var j in jc)
                {
                    if (n == j.IndustryID) j.Visible = true;
                    else j.Visible = false;
                    j.Save();
                }
                t.Commit();
            }

        }


        /// <summary>
        /// Lazily resolves and caches the Personal special folder. It is the base for the expense
        /// file and App.json.
        /// </summary>
        public static string strPath
        {
            get
            {
                if (string.IsNullOrEmpty(_strPath)) {
                	_strPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                    }


                return _strPath;
            }
        }

        /// <summary>
        /// On first use, the "IsSynced" marker is absent, so the getter seeds "Synced" from bSynced
        /// (initially true) and sets the marker. After that it always returns the stored "Synced"
        /// value. The setter updates both the field and the store.
        /// </summary>
        public static bool Synced
        {
            get
            {
                if (!NSUserDefaults.StandardUserDefaults.BoolForKey("IsSynced"))
                {
                    NSUserDefaults.StandardUserDefaults.SetBool(true, "IsSynced");
                    NSUserDefaults.StandardUserDefaults.SetBool(bSynced, "Synced");

                }
                bSynced = NSUserDefaults.StandardUserDefaults.BoolForKey("Synced");
                return bSynced;
            }
            set
            {
                bSynced = value;
                NSUserDefaults.StandardUserDefaults.SetBool(bSynced, "Synced");
            }
        }

        /// <summary>
        /// Saves availability JSON under both "NewAvail" and "LastNewAvail". ReplaceStore later
        /// copies the second back over the first, restoring the last copy written here.
        /// </summary>
        public static void StoreAvail(string strJson)
        {
            NSUserDefaults.StandardUserDefaults.SetString(strJson, "NewAvail");
            NSUserDefaults.StandardUserDefaults.SetString(strJson, "LastNewAvail");
        }
        public static void StoreBooking(string strJson )
        {
            NSUserDefaults.StandardUserDefaults.SetString(strJson, "NewBooking");
        }
        public static string GetBooking()
        {
            return NSUserDefaults.StandardUserDefaults.StringForKey("NewBooking");
        }

        public static void ReplaceStore()
        {
            NSUserDefaults.StandardUserDefaults.SetString(NSUserDefaults.StandardUserDefaults.StringForKey("LastNewAvail"), "NewAvail");
        }
        /// <summary>
        /// Address prefix for the GDPR page. Callers append an ID. Agency 13275 uses a different
        /// host from all others.
        /// </summary>
        public static string GDPR
        {
            get
            {
                switch (nAgency)
                {
                    case 13275:
                        return "https://generate.velreto.co.uk/gdpr.aspx?ID=";
                    default:
                        return "https://generate.prilara.co.uk/gdpr.aspx?ID=";
                }
            }
        }
        /// <summary>
        /// Pushes locally edited availability events in three requests, then asks for the final
        /// list. Dirty non-local events go as "update", dirty non-local "DEL" events as "delete",
        /// and dirty local non-"DEL" events as "add". Dirty local "DEL" events are never sent. An
        /// empty reply at any step returns false. Earlier steps stay applied on the server, and
        /// SendJson has already set Synced to false.
        /// </summary>
        public static bool SyncAvail(ref List<connex.Event> Events)
        {
            var NewEvents = Events.FindAll(x => (x.Dirty) && (!x.Local) && (x.DayState != "DEL"));



            var bookings = new connex.Availability();
            bookings.candidate_guid = strGUID;
            bookings.username = "prilara";
            bookings.password = "YOUR_BOOKINGS_PASSWORD";
            bookings.agency_guid = agency_guid;
            // Events is cleared right after being set, so each request carries only the list
            // assigned for its command.
            bookings.Events = Events;
			bookings.Events = null;
            var strJson = "";
            var strUrl = "https://bookings.prilara.co.uk/json.aspx";
            if (NewEvents.Count != 0)
            {
                bookings.command = "update";
                bookings.Events = NewEvents;

                strJson = SendJson(strUrl, JsonConvert.SerializeObject(bookings), 30000);
                if (string.IsNullOrEmpty(strJson)) return false;
            }

            NewEvents = Events.FindAll(x => (x.Dirty) && (!x.Local) && (x.DayState == "DEL"));
            if (NewEvents.Count != 0)
            {
                bookings.command = "delete";
                bookings.Events = NewEvents;

                strJson = SendJson(strUrl, JsonConvert.SerializeObject(bookings), 30000);
                if (string.IsNullOrEmpty(strJson)) return false;
            }

            NewEvents = Events.FindAll(x => (x.Dirty) && (x.Local) && (x.DayState != "DEL"));

            if (NewEvents.Count != 0)
            {
                bookings.command = "add";
                bookings.Events = NewEvents;

                strJson = SendJson(strUrl, JsonConvert.SerializeObject(bookings), 30000);
                if (string.IsNullOrEmpty(strJson)) return false;
            }


            // The "allfinished" request returns the server's full availability. It replaces the
            // caller's list through ref, is cached by StoreAvail, and marks the data synced.
            bookings.command = "allfinished";
            bookings.Events = new List<connex.Event>();
            strJson = SendJson(strUrl, JsonConvert.SerializeObject(bookings), 30000 );
            if (string.IsNullOrEmpty(strJson)) return false;
            Synced = true;
            bookings = JsonConvert.DeserializeObject<connex.Availability>(strJson);
            Events = bookings.Events;
            StoreAvail(strJson);
            



            return true;
        }

        /// <summary>
        /// Posts strJson with a timeout in milliseconds (default 15 s) and returns the response
        /// text. An empty reply or any exception returns "" and sets Synced to false. That flag
        /// makes the availability screen use cached data until something sets Synced back to true.
        /// </summary>
        public static string SendJson(string strUrl, string strJson, int nTimeOut = 15000)
        {
            string strRes = "";
            var wc = new WebClientEx();
            wc.Timeout = nTimeOut;
            try
            {
                strRes = wc.UploadString(strUrl, strJson);
                if (string.IsNullOrEmpty(strRes))
                {
                    Synced = false;
                    return "";
                }

            }
            catch (Exception)
            {
                Synced = false;
                return "";
            }
            return strRes;
        }

        /// <summary>
        /// Counts unviewed news stories in the agency's categories. Agencies 3188 and 3257 skip
        /// this and keep newBadge from GetBadge.
        /// </summary>
        public static void GetNewBadge()
        {
            if ((nAgency== 3188) || (nAgency == 3257))
            {
                return;
            }
            string strCount = "select count(*) from NewCat inner join NewStory on NewStory.CatID = NewCat.CatID where NewCat.AgencyID = " +nAgency+" and NewStory.Viewed = 0";
			// For agencies 3079 and 3023 on a non-default screen, it counts only categories whose
			// title contains the screen's industry name, plus the category titled 'General'.
			if (((nAgency == 3079)||((nAgency == 3023))) && screen != 0)
			{
				var oo = strIndustry[screen - 1];
				strCount = "select count(*) from NewCat inner join NewStory on NewStory.CatID = NewCat.CatID where NewCat.AgencyID = " +nAgency+" and (NewCat.Title like '%" +oo+ "%' and NewStory.Viewed = 0 ) or (NewCat.Title ='General' and NewStory.Viewed = 0)";
				
			}	
            newBadge = CSDatabase.GetScalar<int>(strCount);
        }

        /// <summary>
        /// Refreshes the stored counts, then computes nBadge by counting local jobs that pass the
        /// job-type mask, the salary range and the current category and attribute visibility.
        /// Agencies 3188 and 3257 take nBadge from the "Diary" key, and 3188 stops there. Bad is
        /// cleared only when a count has been computed.
        /// </summary>
        public static void GetBadge()
        {
            oBadge = NSUserDefaults.StandardUserDefaults.IntForKey("Opps");
            dBadge = NSUserDefaults.StandardUserDefaults.IntForKey("Diary");
            newBadge = NSUserDefaults.StandardUserDefaults.IntForKey("NMessage");
            
            if ((nAgency == 3188) || (nAgency == 3257))
            {
                oBadge = NSUserDefaults.StandardUserDefaults.IntForKey("Opps");
                nBadge = NSUserDefaults.StandardUserDefaults.IntForKey("Diary");
                newBadge = NSUserDefaults.StandardUserDefaults.IntForKey("NMessage"); 
                if (nAgency == 3188) return;
            }

			// Default query, used when both categories and attribute items have hidden entries. A
			// job counts when job.Viewed is 1, its type bits are all inside agency.JobtypeSetting,
			// and it has visible items in exactly ats distinct attributes within a visible
			// category. For example, with setting 7, type 2 passes and type 8 fails.
			string strCount = "select Count(*) AS total from job, agency where job.Viewed=1 and ((agency.JobtypeSetting & job.jobtype) = job.jobtype)   AND "+Salary()+"  jobid in (select jobid AS total from ("+ 
          "SELECT distinct catjobs.jobid, Attribute.AttributeId "+
                    " FROM catjobs "+
            "inner join jobcat  "+
                     "on jobcat.catid = catjobs.catid   "+
            "inner join attribjob "+
                     "on attribjob.jobid = catjobs.jobid "+
            "inner join AttributeItem "+
                     "on attributeItem.AttributeItemId = attribjob.AttributeItemId  "+
            "inner join Attribute "+
                     "on attribute.AttributeID = AttributeItem.AttributeID  "+
            "inner join job "+
                     "on job.JobID = catjobs.jobid "+
            "WHERE AttributeItem.Visible = 1 and jobcat.Visible = 1 " +
        "    ) group by jobid     having count(AttributeId) = {0})";
            bool catk;
            bool atrk;

            // Reloads the attribute count once after Regen. A missing agency record gives 0.
            // TotalAt of -1 returns early, leaving ats at -1 so the next call tries again. TotalAt
            // of 0 means the agency's attribute count is used.
            if (ats == -1)
            {
                var ag = CSObject<datamap.Agency>.ReadSafe(nAgency);
                if (ag == null)
                {
                    nBadge = 0;
                    return;
                }
                jobsettings = ag.JobtypeSetting;
                ats = ag.TotalAt;
                if (ag.TotalAt == -1) return;
                if (ats == 0) ats = ag.Attributes.CountFast;
            }

	        catk = CSObject<datamap.JobCat>.All().Where("Visible = 0").Count != 0;
	        atrk = CSObject<datamap.AttributeItem>.All().Where("Visible = 0").Count != 0;
	        
	        

            // A filter clause is added only for the sides that have something hidden: categories
            // only, attribute items only, or neither. In the neither case, "1=1" completes the
            // trailing "and" of Salary().
            if (catk && !atrk)
	        {
				strCount = "select count(*) from job,agency where job.Viewed=1 and ((agency.JobtypeSetting & job.jobtype ) = job.jobtype)  and "+Salary()+" jobid in (SELECT distinct catjobs.jobid "+ 
           " from catjobs " +
           "inner join jobcat on jobcat.CatID = catjobs.CatID "+
           "WHERE jobcat.Visible =1)";

                nBadge = CSDatabase.GetScalar<int>(strCount);
                
	        }
	        else if (!catk && atrk!=false)
	        {
				strCount = "select Count(*) AS total from job, agency where job.Viewed=1 and ((agency.JobtypeSetting & job.jobtype) = job.jobtype)   AND "+Salary()+"  jobid in (select jobid AS total from ("+ 
          "SELECT distinct attribjob.jobid, Attribute.AttributeId "+
                    " FROM attribjob "+  
            "inner join AttributeItem "+
                     "on attributeItem.AttributeItemId = attribjob.AttributeItemId  "+
            "inner join Attribute "+
                     "on attribute.AttributeID = AttributeItem.AttributeID  "+
            "inner join job "+
                     "on job.JobID = attribjob.jobid "+
            "WHERE AttributeItem.Visible = 1 " +
        "    ) group by jobid     having count(AttributeId) = {0})";
				
                nBadge = CSDatabase.GetScalar<int>(string.Format(strCount, ats));
            }
	        else if (!catk && !atrk)
	        {
				strCount = "select count(*) from job,agency where job.Viewed=1 and ((agency.JobtypeSetting & job.jobtype ) = job.jobtype)  and "+Salary()+" 1=1";
                nBadge = CSDatabase.GetScalar<int>(strCount);
	        }
	        else
            {
            nBadge = CSDatabase.GetScalar<int>(string.Format(strCount, ats));
            }
        
            Bad = false;

        }

        /// <summary>
        /// Adds the options menu items. The item ids are the ids DoMenu routes on: 0 home, 1
        /// search, 2 filter, 3 profile, 4 applications, 5 QR code, 6 news, 7 favourites, 8 jobs, 9
        /// agency-specific, 10 about, 11 availability, 12 and 13 documents or downloads, 15
        /// messages, 16 referrals. Most titles pass through Find.
        /// </summary>
        public static void Menus(IMenu menu)
        {
            if (nAgency == 3246)
            {
                menu.Add(0, 0, 0, Find("Home")).SetIcon(Resource.Drawable.homea).SetShowAsAction(ShowAsAction.Always | ShowAsAction.WithText);
                menu.Add(0, 7, 1, Find("Favourites")).SetIcon(Resource.Drawable.favouritesa).SetShowAsAction(ShowAsAction.Always | ShowAsAction.WithText);
                menu.Add(0, 4, 2, Find("Job Applications")).SetIcon(Resource.Drawable.applicationsa).SetShowAsAction(ShowAsAction.Always | ShowAsAction.WithText);
                menu.Add(0, 15, 3, Find("Messages")).SetIcon(Resource.Drawable.messagesa).SetShowAsAction(ShowAsAction.Always | ShowAsAction.WithText);

                return;
            }
            if (nAgency == 3188)
            {

                // Action bar placement (SetShowAsAction) exists only from API level 11. Older
                // devices get plain menu items with icons.
                if ((int)Build.VERSION.SdkInt < 11)
                {
                    menu.Add(0, 0, 0, Find("Home")).SetIcon(Resource.Drawable.house);
                    menu.Add(0, 10, 1, Find("About")).SetIcon(Resource.Drawable.about);
                    menu.Add(0, 6, 2, Find("News")).SetIcon(Resource.Drawable.micwave);
                    
                    menu.Add(0, 14, 3, Find("Referrals")).SetIcon(Resource.Drawable.qr);
                }
                else
                {
                    menu.Add(0, 0, 0, Find("Home")).SetIcon(Resource.Drawable.house).SetShowAsAction(ShowAsAction.Always | ShowAsAction.WithText);
                    menu.Add(0, 10, 1, Find("About")).SetIcon(Resource.Drawable.about).SetShowAsAction(ShowAsAction.Always | ShowAsAction.WithText);
                    menu.Add(0, 6, 2, Find("News")).SetIcon(Resource.Drawable.micwave).SetShowAsAction(ShowAsAction.Always | ShowAsAction.WithText);
                    menu.Add(0, 14, 3, Find("Referrals")).SetIcon(Resource.Drawable.qr).SetShowAsAction(ShowAsAction.Always | ShowAsAction.WithText);
                }
                return;
            }


            // Pre-API 11 branch. Agency 3065 and V1 builds get short fixed menus. The rest get the
            // common set with per-agency additions and omissions.
            if ((int)Build.VERSION.SdkInt < 11)
            {
                if (nAgency == 3065)
                {

                    menu.Add(0, 0, 0, Find("Home")).SetIcon(Resource.Drawable.house);
                    menu.Add(0, 3, 3, Find("Profile")).SetIcon(Resource.Drawable.contact);
                    menu.Add(0, 5, 5, Find("QRCode")).SetIcon(Resource.Drawable.barcode);
                    menu.Add(0, 10, 10, Find("About")).SetIcon(Resource.Drawable.about);
                    return;
                }
                if (V1)
                {
                    menu.Add(0, 0, 0, Find("Home")).SetIcon(Resource.Drawable.house);
                    menu.Add(0, 1, 1, Find("Search")).SetIcon(Resource.Drawable.magnify);
                    menu.Add(0, 5, 5, Find("QRCode")).SetIcon(Resource.Drawable.barcode);
                    menu.Add(0, 7, 7, Find("Favourites")).SetIcon(Resource.Drawable.fav2);
                    return;
                }
                if ((nAgency == 3140)||(nAgency == 3023)|| nAgency == 3079 || nAgency == 3061 || nAgency == 3118 || nAgency == 3141)
                {
                    menu.Add(0, 9, 9, Find("Select")).SetIcon(Resource.Drawable.settings);
                }
				if (nAgency == 3098)
				{
					menu.Add(0, 9, 9, Find("Brouchers")).SetIcon(Resource.Drawable.micwave);
				}
                menu.Add(0, 0, 0, Find("Home")).SetIcon(Resource.Drawable.house);
                menu.Add(0, 1, 1, Find("Search")).SetIcon(Resource.Drawable.magnify);
                if (nAgency == 3079)
                {
                    menu.Add(0, 12, 12, Find("Tigers")).SetIcon(Resource.Drawable.Tiger);
                }
                else if(nAgency != 3242 && bFilters)
                    menu.Add(0, 2, 2, Find("Filter")).SetIcon(Resource.Drawable.filter);
                
                menu.Add(0, 3, 3, Find("Profile")).SetIcon(Resource.Drawable.contact);
                 if ((nAgency != 3118)&&(nAgency != 3141)) menu.Add(0, 4, 4, Find("Job Applications")).SetIcon(Resource.Drawable.ibook);
                menu.Add(0, 5, 5, Find("QRCode")).SetIcon(Android.Resource.Drawable.IcMenuScan);
                menu.Add(0, 10, 10, Find("About")).SetIcon(Resource.Drawable.about);
                if (bAvailable) menu.Add(0, 11, 11, Find("Availability")).SetIcon(Resource.Drawable.clock);
                if (bNews)
                {
                    if (nAgency != 3032)
                    {
                        // The news item's title and presence depend on the agency: Blog, Insight,
                        // Knowledge Centre or Talent, and agency 3030 gets none.
                        var ms = "News";
                        if ((nAgency == 3056)||(nAgency == 3004)) ms = "Blog";
                        if (nAgency == 3105) ms = "Insight";
                        if (nAgency == 3242) ms = "Knowledge Centre";
                        if (nAgency !=3030) menu.Add(0, 6, 6, ms).SetIcon(Resource.Drawable.micwave);
                    }
                    else menu.Add(0, 6, 6, "Talent").SetIcon(Resource.Drawable.micwave);
                }
                menu.Add(0, 7, 7, Find("Favourites")).SetIcon(Resource.Drawable.favorite);
                if (nAgency == 3242)
                {
                }
                else if ((nAgency != 3263)&&(nAgency != 3082)&&(nAgency != 3050)&&(nAgency != 3083)&&(nAgency != 3079)) menu.Add(0, 8, 8, Find("Jobs")).SetIcon(Resource.Drawable.readingglasses);
                if ((nAgency == 3090)||(nAgency == 3092)) menu.Add(0, 9, 9, "Timesheets").SetIcon(Resource.Drawable.clock);
                if (nAgency == 3098) menu.Add(0, 9, 9, "Brochures").SetIcon(Resource.Drawable.micwave);
                if (nAgency == 3156) menu.Add(0, 12, 12, "Documents").SetIcon(Resource.Drawable.micwave);
				if (nAgency == 3172) menu.Add(0, 12, 13, "Downloads").SetIcon(Resource.Drawable.micwave);
				
                menu.Add(0, 14, 14, "Messages").SetIcon(Resource.Drawable.micwave);

            }
            else
            {
                // API 11+ branch. It mirrors the older one but pins home, search, filter,
                // favourites and the agency's item 9 to the action bar.
                if (nAgency == 3065)
                {

                    menu.Add(0, 0, 0, Find("Home")).SetIcon(Resource.Drawable.house).SetShowAsAction(ShowAsAction.Always);
                    menu.Add(0, 3, 3, Find("Profile")).SetIcon(Resource.Drawable.contact).SetShowAsAction(ShowAsAction.Always);
                    if (nAgency != 3242)
                        menu.Add(0, 5, 5, Find("QRCode")).SetIcon(Resource.Drawable.barcode).SetShowAsAction(ShowAsAction.Always);
                    menu.Add(0, 10, 10, Find("About")).SetIcon(Resource.Drawable.about).SetShowAsAction(ShowAsAction.Always);
                    return;
                }
                if (V1)
                {
                    menu.Add(0, 0, 0, Find("Home")).SetIcon(Resource.Drawable.house).SetShowAsAction(ShowAsAction.Always);
                    menu.Add(0, 1, 1, Find("Search")).SetIcon(Resource.Drawable.magnify).SetShowAsAction(ShowAsAction.Always);
                    menu.Add(0, 5, 5, Find("QRCode")).SetIcon(Resource.Drawable.barcode).SetShowAsAction(ShowAsAction.Always);
                    menu.Add(0, 7, 7, Find("Favourites")).SetIcon(Resource.Drawable.favouritesb).SetShowAsAction(ShowAsAction.Always);
                    return;
                }
                if ((nAgency == 3140)||(nAgency == 3023)|| nAgency == 3079 ||(nAgency == 3061) ||(nAgency == 3118)||(nAgency == 3141))
                {
                    menu.Add(0, 9, 9, Find("Select")).SetIcon(Resource.Drawable.settings).SetShowAsAction(ShowAsAction.Always);
                }

                menu.Add(0, 0, 0, Find("Home")).SetIcon(Resource.Drawable.house).SetShowAsAction(ShowAsAction.Always);
                menu.Add(0, 1, 1, Find("Search")).SetIcon(Resource.Drawable.magnify).SetShowAsAction(ShowAsAction.Always);
                if (nAgency == 3079)
                {
                    menu.Add(0, 12, 12, "Tigers").SetIcon(Resource.Drawable.Tiger).SetShowAsAction(ShowAsAction.Always);
                }
                else if(nAgency != 3242 && bFilters )
                    menu.Add(0, 2, 2, Find("Filter")).SetIcon(Resource.Drawable.filter).SetShowAsAction(ShowAsAction.Always);
                menu.Add(0, 7, 7, Find("Favourites")).SetIcon(Resource.Drawable.favouritesb).SetShowAsAction(ShowAsAction.Always);
                if ((nAgency != 3118)&&(nAgency != 3141)) menu.Add(0, 4, 4, Find("Job Applications")).SetIcon(Resource.Drawable.application);
                if (nAgency != 3242) menu.Add(0, 5, 5, Find("QRCode")).SetIcon(Resource.Drawable.barcode);
                menu.Add(0, 10, 10, Find("About")).SetIcon(Resource.Drawable.about);
                if (bAvailable) menu.Add(0, 11, 11, Find("Availability")).SetIcon(Resource.Drawable.clock);
                if (bNews)
                {
                    if (nAgency != 3032)
                    {
                        var ms = "News";
                        if ((nAgency == 3056) || (nAgency == 3004)) ms = "Blog";
                        if (nAgency == 3105) ms = "Insight";
                        if (nAgency == 3242) ms = "Knowledge Centre";
                        if (nAgency !=3030) menu.Add(0, 6, 6, Find(ms)).SetIcon(Resource.Drawable.micwave);
                    }
                    else menu.Add(0, 6, 6, "Talent").SetIcon(Resource.Drawable.micwave);
                }
				
                menu.Add(0, 3, 3, Find("Profile")).SetIcon(Resource.Drawable.contact);
                menu.Add(0, 7, 7, Find("Favourites")).SetIcon(Resource.Drawable.favouritesb);
                if (nAgency != 3242 && nAgency != 3263 && nAgency != 3082 && nAgency != 3050 && nAgency != 3083 && nAgency != 3079) menu.Add(0, 8, 8, Find("Jobs")).SetIcon(Resource.Drawable.look);
				
				if (nAgency == 3098) menu.Add(0, 9, 9, Find("Brochures")).SetIcon(Resource.Drawable.clock);
				if ((nAgency == 3090)||(nAgency == 3092)) menu.Add(0, 9, 9, Find("Timesheets")).SetIcon(Resource.Drawable.clock).SetShowAsAction(ShowAsAction.Always);

				if (nAgency == 3156) menu.Add(0, 12, 21, Find("Documents")).SetIcon(Resource.Drawable.micwave);
				if (nAgency == 3172) menu.Add(0, 13, 21, Find("Downloads")).SetIcon(Resource.Drawable.micwave);
				if (nAgency != 3188)
                {
                    menu.Add(0, 15, 15, Find("Messages")).SetIcon(Resource.Drawable.micwave);
                if (nAgency != 3263) menu.Add(0, 16, 16, Find("Referrals")).SetIcon(Resource.Drawable.qr);

                }
            }

        }

		/// <summary>
		/// Starts the activity for menu item id from context it. self is the id of the calling
		/// screen, so choosing the current screen does nothing. The checks are independent ifs
		/// rather than a chain, and only some return, so one id can match more than one block.
		/// Agency 3246 ignores every item until signed in.
		/// </summary>
		public static void DoMenu(Context it, int id, int self = -1)
        {
            if ( nAgency == 3246)
            {
                if (!signedin) return;
            }
            // For agency 3188, About opens the 'About Us' contact. If that contact is missing,
            // control falls through to the general id 10 route below.
            if ((nAgency == 3188) && (id == 10) && (self != id))
            {
                var cont = CSObject<datamap.Contact>.All().Where("Title ='About Us'").FirstItem;
                if (cont != null)
                {
                    ContactID = cont.ContactID;
                    it.StartActivity(typeof (ContactItem));
                    return;
                }
            }
            if ((nAgency == 3188) && (id == 14) && (self != id))
            {
                var cont = CSObject<datamap.Contact>.All().Where("Title ='_Refer a colleague'").FirstItem;
                if (cont != null)
                {
                    string lFont = "Helvetica-Light";
                    var s = new datamap.Story();
                    s.body = "<font face=\"" + lFont + "\">" + cont.Body + "<br/><br/><br/><br/><br/><br/></font>";
                    s.title = "Referrals";
                    
                    ContactID = cont.ContactID;
                    it.StartActivity(typeof (ContactItem));
                    return;
                }

                }
			// For agency 3098, item 9 opens Brochures and returns before the generic routes.
			if ((nAgency == 3098) && (id == 9) && (self != id))
			{
				var c = new Intent(it, typeof(Brochures));
				c.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop | ActivityFlags.NewTask);
				it.StartActivity(c);
				return;
			}
			if ((nAgency == 3023) || (nAgency == 3079) ||  (nAgency == 3061))
            {
                if ((id == 9)&&(self != id))
                {
					var selector = new Intent (it, typeof (Selector));
					if (nAgency == 3061 ) selector = new Intent(it, typeof(Cog));
					selector.SetFlags (ActivityFlags.ClearTop | ActivityFlags.SingleTop | ActivityFlags.NewTask);
					it.StartActivity(selector);
				}
            }
            if ((nAgency == 3140)||(nAgency == 3118)||(nAgency == 3141) ){
                if ((id == 9)&&(self != id))
                {
                    // Flips the "Switch" flag that nIRet reads, finishes Main if set, and restarts
                    // MainActivity with ClearTop so the labels are rebuilt in the other language.
                    NSUserDefaults.StandardUserDefaults.SetBool(!NSUserDefaults.StandardUserDefaults.BoolForKey("Switch"), "Switch");
                    if (Main != null) Main.Finish();
                    var a = new Intent(it, typeof (MainActivity));
                    a.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop | ActivityFlags.NewTask);
                    it.StartActivity(a);
                }
            }
            if ((nAgency == 3090)||(nAgency == 3092))
            {
                if ((id == 9)&&(self != id)){
                    var cont = CSObject<datamap.Contact>.All().Where("Title ='Timesheets'").FirstItem;
                    if (cont != null)
                    {
                        ContactID = cont.ContactID;
                        it.StartActivity(typeof(ContactItem));
                    }
                }
            }
            // Jobs route. Listed agencies go to IndustrySelection. Agency 3032 sends signed-out
            // users to Profile. Otherwise more than one job category opens the category list and a
            // single one goes straight to search.
            if ((id == 8) && (self != id))
            {
                Intent jobs = null;
                if ((nAgency != 3004) && nAgency != 3108 && nAgency != 3101 && nAgency != 3095 && nAgency != 3054&& nAgency != 3090
                    &&nAgency != 3086 && nAgency != 3008)
                {

                        if ((nAgency == 3032) && !signedin)
                        {
                            jobs = new Intent(it, typeof (Profile));
                            jobs.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            it.StartActivity(jobs);
                            return;
                        }


                    if (CSObject<datamap.JobCat>.All().CountFast > 1)
                    {
                        jobs = new Intent(it, typeof (joblist));
                    }
                    else
                    {
                        jobs = new Intent(it, typeof(search));
                    }


                }
                else
                {
                   jobs = new Intent(it,typeof (IndustrySelection));
                }

                jobs.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                it.StartActivity(jobs);
            }
            if ((id == 7) && (self != id))
            {
                var fav = new Intent(it, typeof(Favourites));

                fav.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                it.StartActivity(fav);
            }

            if ((id == 0) && (self != id))
            {
                var profiler = new Intent(it, typeof (MainActivity));
                profiler.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                it.StartActivity(profiler);
            }

            // Profile route. Signed-in users, and agencies 3032, 3251 and 3252, open Profile.
            // Others go to LoginView or Social depending on bLoginView.
            if ((id == 3) && (self != id))
            {
                Intent profiler = null;
                if (signedin) profiler = new Intent(it, typeof (Profile));
                else
                    if ((nAgency == 3032)||(nAgency == 3251)|| (nAgency == 3252))
                    {
                        profiler = new Intent(it, typeof (Profile));
                    }
                    else
                    {
                        if (bLoginView)
                            profiler = new Intent(it, typeof (LoginView));
                        else
                            profiler = new Intent(it, typeof (Social));
                    }
                profiler.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                it.StartActivity(profiler);
            }

            if ((id == 1) && (self != id))
            {
                var search = new Intent(it, typeof (search));
                search.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                it.StartActivity(search);
            }


            if ((id == 2) && (self != id))
            {
                var search = new Intent(it, typeof (catfilterlist));
                search.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                it.StartActivity(search);
            }
			if ((id == 10) && (self != id))
            {
                var search = new Intent(it, typeof (ContactCatlist));
                search.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                it.StartActivity(search);
            }
            if ((id == 13) && (self != id))
            {
				var cont = CSObject<datamap.Contact>.All().Where("Title ='Downloads'").FirstItem;
                if (cont != null)
                {
                    ContactID = cont.ContactID;
                    it.StartActivity(typeof(ContactItem));
                }
            }
			if ((id == 12) && (self != id))
            {
				if (signedin)
				{
					var search = new Intent(it, typeof (MyDocuments));
					search.SetFlags (ActivityFlags.SingleTop | ActivityFlags.NewTask);
					it.StartActivity (search);
				}
				else
				{
                    var profiler = new Intent(it, typeof(Social));
			        if (bLoginView)
			            profiler = new Intent(it, typeof (LoginView));

					profiler.SetFlags (ActivityFlags.SingleTop | ActivityFlags.NewTask);
					it.StartActivity (profiler);
				}
            }
			if ((id == 11) && (self != id))
            {

				if (signedin)
				{
					if (nAgency == 3245 )
					{
						var document = new Intent(it, typeof (BorneAvail));
						document.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
						it.StartActivity(document);
						
					}
					else
					{
						// The availability fetch runs on a pool thread. With Synced true it
						// requests the full list. If that fails, it resets Synced to true, because
						// SendJson cleared it, and falls back to the cached "NewAvail". With
						// Synced false it uses the cache only. With no data at all, no screen
						// opens.
						System.Threading.ThreadPool.QueueUserWorkItem(o =>
						{
						string strAvail = "";
						if (Synced)
						{
							var bookings = new connex.Availability();
							bookings.command = "all";
							bookings.candidate_guid = strGUID;
							bookings.username = "prilara";
							bookings.password = "YOUR_BOOKINGS_PASSWORD";
							bookings.agency_guid = agency_guid;

							strAvail = SendJson("https://bookings.prilara.co.uk/json.aspx", JsonConvert.SerializeObject(bookings), 30000);
							if (string.IsNullOrEmpty(strAvail))
							{
								Synced = true;
								strAvail = NSUserDefaults.StandardUserDefaults.StringForKey("NewAvail");
								if (string.IsNullOrEmpty(strAvail)) return;
							}
							else StoreAvail(strAvail);
						}
						else
						{
							strAvail = NSUserDefaults.StandardUserDefaults.StringForKey("NewAvail");
							bEnteredNoSync = true;
							if (string.IsNullOrEmpty(strAvail)) return;
						}

						// The result goes into the static bookings field before NewAvailability
						// starts. The NewTask flag lets this start from the worker thread's
						// context.
						bookings = JsonConvert.DeserializeObject<connex.Availability>(strAvail);
						var search = new Intent(it, typeof (NewAvailability));
						search.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
						it.StartActivity(search);
						});
						return;
					}
				}
				else
				{
                    Intent profiler = null;
					
					if ((nAgency == 3251)||( nAgency == 3252))
                    {
                        profiler = new Intent( it, typeof(Profile) );
                    }
                    else
                    {

                        if ( bLoginView )
                            profiler = new Intent( it, typeof(LoginView) );
                        else
                            profiler = new Intent( it, typeof(Social) );
                    }

					profiler.SetFlags (ActivityFlags.SingleTop | ActivityFlags.NewTask);
					it.StartActivity (profiler);
				}
            }
            // News route. Agencies 3242 and 3088 use NewsViews. Otherwise several categories open
            // the category list, and exactly one sets NewsCatID and opens its stories directly.
            if ((id == 6) && (self != id))
            {
                if ((nAgency == 3242)||(nAgency == 3088)){
                    var news = new Intent( it, typeof(NewsViews) );
                    news.SetFlags( ActivityFlags.SingleTop | ActivityFlags.NewTask );
                    it.StartActivity( news );
                }else
                if (CSObject<datamap.NewCat>.All().CountFast > 1)
                {
                    var news = new Intent(it, typeof(newslist));
                    news.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                    it.StartActivity(news);
                }
                else if (CSObject<datamap.NewCat>.All().CountFast > 0)
                {
                    NewsCatID = CSObject<datamap.NewCat>.ReadFirst("").CatID;

                    var news = new Intent(it, typeof(storylist));
                    news.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                    it.StartActivity(news);

                }
            }
            if ((id == 5) && (self != id))
            {
                var qr = new Intent(it, typeof (qrcode));
                qr.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop | ActivityFlags.NewTask);
                it.StartActivity(qr);
            }
            if ((id == 4) && (self != id))
            {
                var profiler = new Intent(it, typeof (jobapps));
                profiler.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                it.StartActivity(profiler);
            }
            if ((id == 14) && (self != id))
            {
                var qr = new Intent(it, typeof(qrcode));
                qr.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop | ActivityFlags.NewTask);
                it.StartActivity(qr);
            }
            if (nAgency != 3188)
            {


                // Messages and referrals need a signed-in user. Without one, they open LoginView
                // or Profile instead.
                if ((id == 15) && (self != id))
                {
                    if (signedin)
                        it.StartActivity(typeof (MessageActivity));
                    else
                    {
                        Intent profiler = null;
                        if (bLoginView) profiler = new Intent(it, typeof (LoginView));
                        else
                            profiler = new Intent(it, typeof (Profile));
                        profiler.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        it.StartActivity(profiler);
                    }
                }
                if ((id == 16) && (self != id))
                {
                    if (signedin)
                    {
                        var cont = CSObject<datamap.Contact>.All().Where("Title ='_Refer a colleague'").FirstItem;
                        if (cont != null)
                        {
                            string lFont = "Helvetica-Light";
                            var s = new datamap.Story();
                            s.body = "<font face=\"" + lFont + "\">" + cont.Body + "<br/><br/><br/><br/><br/><br/></font>";
                            s.title = "Referrals";


                            ContactID = cont.ContactID;
                            it.StartActivity(typeof(ContactItem));
                        }
                    }
                    else
                    {
                        Intent profiler = null;
                        if (bLoginView) profiler = new Intent(it, typeof (LoginView));
                        else
                            profiler = new Intent(it, typeof (Profile));
                        profiler.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        it.StartActivity(profiler);
                    }
                }
            }
        }

		/// <summary>
		/// Fills DeviceId once. Some agencies always send "website". Others hash the Android ID (or
		/// a fresh GUID when none is available) with MD5 into lowercase hex. Each byte is written
		/// without zero padding, so 0x0A becomes "a" and the id can be shorter than 32 characters.
		/// If MD5 is unavailable, the unhashed value stays.
		/// </summary>
		public static void CheckDeviceId(Context it)
		{
            if ((nAgency == 3257) || (nAgency == 3221) || (nAgency == 3088) || (nAgency == 3188) || (nAgency == 3032))
            {
                DeviceId = "website";
                return;
            }
			if (string.IsNullOrEmpty(DeviceId))
			{
				if (string.IsNullOrEmpty(DeviceId)) DeviceId = Android.Provider.Settings.Secure.GetString(it.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
				if (string.IsNullOrEmpty(DeviceId))
					DeviceId = Guid.NewGuid().ToString();
				try
				{
					var digester = MessageDigest.GetInstance("MD5");
					digester.Reset();

					byte[] digest = digester.Digest(Encoding.UTF8.GetBytes(DeviceId));
					StringBuilder sb = new StringBuilder();
					foreach (byte b in digest)
						sb.Append(Java.Lang.Long.ToHexString(0xFF & b));
					DeviceId = sb.ToString();
					return;

				}
				catch (Java.Security.NoSuchAlgorithmException )
				{
				}
			}
		}
        /// <summary>
        /// Returns a SQL fragment ending in " and ", to be placed before the next condition. It
        /// keeps jobs whose range overlaps the slider range, and jobs with LocalMin 0 always pass.
        /// Numbers use en-GB formatting so the decimal separator is '.'.
        /// </summary>
        public static string Salary()
        {

            if (nAgency == 3252)
            {
                var mm = (decimal) Math.Round(minValue, 2, MidpointRounding.AwayFromZero);
                var mr = maxValue;
                if (mr == maxRange) mr = 99999;
                var mx = (decimal)Math.Round(mr, 2, MidpointRounding.AwayFromZero);
            return " ((job.LocalMax >= "+mm.ToString(System.Globalization.CultureInfo.CreateSpecificCulture("en-GB"))+" and job.LocalMin <= "+mx.ToString(System.Globalization.CultureInfo.CreateSpecificCulture("en-GB"))+") or job.LocalMin =0) and ";
            }
            if (nAgency == 3168)
            {
                var mm = (decimal) Math.Round(minValue/37.5, 2, MidpointRounding.AwayFromZero);
                var mr = maxValue;
                if (mr == maxRange) mr = 99999;
                mr = mr/37.5;
                var mx = (decimal)Math.Round(mr, 2, MidpointRounding.AwayFromZero);
                return " ((job.LocalMax >= " + mm.ToString(System.Globalization.CultureInfo.CreateSpecificCulture("en-GB")) + " and job.LocalMin <= " + mx.ToString(System.Globalization.CultureInfo.CreateSpecificCulture("en-GB")) + ") or job.LocalMin =0) and ";
            }

            // Default conversion is minValue * 1000 / 52 / 37.5. For example, a minimum of 30
            // gives 15.38. A maximum at maxRange becomes 99999, which converts to 51281.54. Agency
            // 3252 compares raw values and 3168 only divides by 37.5.
            var mm2 = (decimal) Math.Round(minValue*1000.0/52/37.5, 2, MidpointRounding.AwayFromZero);
            var mr2 = maxValue;
            if (mr2 == maxRange) mr2 = 99999;
            mr2 = mr2*1000.0/52/37.5;
            var mx2 = (decimal)Math.Round(mr2, 2, MidpointRounding.AwayFromZero);
            return " ((job.LocalMax >= " + mm2.ToString(System.Globalization.CultureInfo.CreateSpecificCulture("en-GB")) + " and job.LocalMin <= " + mx2.ToString(System.Globalization.CultureInfo.CreateSpecificCulture("en-GB")) + ") or job.LocalMin =0) and ";
        }

        /// <summary>
        /// Returns the value of the first property, in object order, whose name contains key as a
        /// case-sensitive substring. For example, key "Name" returns FirstName's value if it comes
        /// before LastName. It returns "" when none match.
        /// </summary>
        public static string GetValue(string key, JObject ja)
        {
            foreach (var item in ja)
            {
                string name = item.Key;
                JToken value = item.Value;
                if (name.Contains(key))
                {
                    return (string) value;
                }
            }
            return "";
        }




        /// <summary>
        /// Posts one form field as application/x-www-form-urlencoded and returns the UTF-8
        /// response. It returns null on any failure.
        /// </summary>
        public static string uploadWeb(string strUrl, string strName, string strData,bool silent = false)
        {
            var myParameters = new System.Collections.Specialized.NameValueCollection();
            myParameters.Add(strName, strData);

            using (var wb = new WebClient())
            {
                byte[] response = null;
                try
                {
                    response = wb.UploadValues(new Uri(strUrl), "POST", myParameters);
                }
                catch (Exception)
                {
                    return null;
                }

                return Encoding.UTF8.GetString(response);
            }
        }
        /// <summary>
        /// Same as uploadWeb with several fields taken pairwise from the two arrays. strData must
        /// be at least as long as strName.
        /// </summary>
        public static string uploadWeb2(string strUrl, string[] strName, string[] strData,bool silent = false)
        {
            var myParameters = new System.Collections.Specialized.NameValueCollection();
            for (int i =0 ; i < strName.Length;i++ )
                myParameters.Add(strName[i], strData[i]);

            using (var wb = new WebClient())
            {
                byte[] response = null;
                try
                {
                    response = wb.UploadValues(new Uri(strUrl), "POST", myParameters);
                }
                catch (Exception)
                {
                    return null;
                }

                return Encoding.UTF8.GetString(response);
            }
        }

/// <summary>
/// Downloads strUrl and decodes it as UTF-8. Only the download is guarded: a failed request returns
/// null, while a malformed strUrl throws from the Uri constructor.
/// </summary>
public static string GetWeb(string strUrl, Activity def = null,bool silent = false)
{
    using (var client = new WebClientEx())
    {
        var uri = new Uri(strUrl);
        byte[] result = null;
        try
        {
            result = client.DownloadData(uri);
        }
        catch (Exception)
        {
            return null;
        }
        return new UTF8Encoding().GetString(result);
    }
}
/// <summary>
/// Two-column label table for Findx and the agency 3140 branch of Find. Column 0 holds the English
/// label and column 1 the alternate-language label shown when "Switch" is on.
/// </summary>
public static string[,] toolbar = 
{
    {"Refer A Friend","Cyfeiriwch Ffrind"},
    {"Profile & Settings", "Proffil & Gosodiadau" },
    {"Close", "Cau" },
    {"About & Contacts", "Amdanom & Cysylltiadau" },
    {"Set Filters","Hidlau set" },
    {"Change Filters", "Hidlau Newid" },
    {"Latest Jobs","Swyddi diweddaraf" },
    {"Select", "Dewis" },
    {"Home", "Cartref" },
    {"Search", "Chwilio" },
    {"Filters","Hidlau" },
    {"Favourites", "Ffefrynnau" },
    {"Jobs", "Swyddi" },
    {"Job Applications", "Swyddi diweddaraf" },
    {"About", "Amdanom ni" },
    {"Map","Map" },
    {"Guide", "Canllaw" },
    {"Twitter", "Twitter" },
    {"QR Code", "Cod QR" },
    {"News & Events", "Newyddion & Digwyddiadau" },
    {"News", "Newyddion" },
    {"Profile", "Proffil" },
    {"Vacancy Filters", "Hidlau Swydd Wag" },
};
    }
}
