/*
 * Builds three fixed lookup tables, each keyed by a display name: video category numbers, country
 * codes and language codes. The static constructor fills all three once, before the first use of
 * the class, and nothing in the class changes them after that. A caller looks up a name to get its
 * code string, or enumerates the pairs. Lookups use the dictionary's default comparer, which is
 * ordinal and case-sensitive, so a name must match its key exactly.
 */
using System.Collections.Generic;

namespace QuaveTix.Core.Data
{
    public static class YoutubeCategories
    {
        /// <summary>
        /// Maps each category name to a number held as a string. Callers that need an integer must
        /// parse it.
        /// </summary>
        public static Dictionary<string, string> Categories;
        /// <summary>
        /// Maps country names to uppercase two-letter ISO 3166-1 alpha-2 codes.
        /// </summary>
        public static Dictionary<string, string> YoutubeKeywordToolCountries;
        /// <summary>
        /// Maps language names to codes, mostly lowercase two-letter ISO 639-1 codes. The
        /// exceptions are noted at their entries.
        /// </summary>
        public static Dictionary<string, string> YoutubeKeywordToolLanguages;
        /// <summary>
        /// Dictionary.Add throws on a duplicate key. Here that would make type initialization fail,
        /// and every later access to the class would then throw TypeInitializationException, so
        /// each new name must be unique within its table.
        /// </summary>
        static YoutubeCategories()
        {
            // Names are added in alphabetical order but the values are not sorted. For example
            // "Cars & Vehicles" gets "2", while "Film & Animation", added fifth, gets "1".
            YoutubeCategories.Categories = new Dictionary<string, string>();
            YoutubeCategories.Categories.Add("Cars & Vehicles", "2");
            YoutubeCategories.Categories.Add("Comedy", "23");
            YoutubeCategories.Categories.Add("Education", "27");
            YoutubeCategories.Categories.Add("Entertainment", "24");
            YoutubeCategories.Categories.Add("Film & Animation", "1");
            YoutubeCategories.Categories.Add("Gaming", "20");
            YoutubeCategories.Categories.Add("Howto & Style", "26");
            YoutubeCategories.Categories.Add("Music", "10");
            YoutubeCategories.Categories.Add("News & Politics", "25");
            YoutubeCategories.Categories.Add("Non-profits & Activism", "29");
            YoutubeCategories.Categories.Add("People & Blogs", "22");
            YoutubeCategories.Categories.Add("Pets & Animals", "15");
            YoutubeCategories.Categories.Add("Science & Technology", "28");
            YoutubeCategories.Categories.Add("Sport", "17");
            YoutubeCategories.Categories.Add("Travel & Events", "19");
            // Dictionary does not promise any enumeration order, so no consumer of this table can
            // count on the order of these Add calls.
            YoutubeCategories.YoutubeKeywordToolCountries = new Dictionary<string, string>();
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Afghanistan", "AF");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Albania", "AL");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Algeria", "DZ");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("American Samoa", "AS");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Andorra", "AD");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Angola", "AO");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Anguilla", "AI");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Antarctica", "AQ");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Antigua and Barbuda", "AG");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Argentina", "AR");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Armenia", "AM");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Aruba", "AW");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Australia", "AU");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Austria", "AT");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Azerbaijan", "AZ");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Bahamas", "BS");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Bahrain", "BH");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Bangladesh", "BD");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Barbados", "BB");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Belarus", "BY");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Belgium", "BE");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Belize", "BZ");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Benin", "BJ");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Bermuda", "BM");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Bhutan", "BT");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Bolivia", "BO");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Bosnia and Herzegovina", "BA");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Botswana", "BW");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Bouvet Island", "BV");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Brazil", "BR");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("British Indian Ocean Territory", "IO");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Brunei", "BN");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Bulgaria", "BG");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Burkina Faso", "BF");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Burundi", "BI");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Cambodia", "KH");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Cameroon", "CM");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Canada", "CA");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Cape Verde", "CV");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Cayman Islands", "KY");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Central African Republic", "CF");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Chad", "TD");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Chile", "CL");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("China", "CN");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Christmas Island", "CX");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Cocos (Keeling) Islands", "CC");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Colombia", "CO");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Comoros", "KM");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Congo", "CG");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Congo - Democratic Republic of", "CD");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Cook Islands", "CK");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Costa Rica", "CR");
            // Names are written without accents, as here and in "Reunion" and "Sao Tome and
            // Principe". A lookup with an accented spelling finds nothing; the indexer then throws
            // KeyNotFoundException, while TryGetValue returns false.
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Cote d'Ivoire", "CI");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Croatia", "HR");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Cyprus", "CY");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Czech Republic", "CZ");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Denmark", "DK");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Djibouti", "DJ");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Dominica", "DM");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Dominican Republic", "DO");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("East Timor", "TL");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Ecuador", "EC");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Egypt", "EG");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("El Salvador", "SV");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Equatorial Guinea", "GQ");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Eritrea", "ER");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Estonia", "EE");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Ethiopia", "ET");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Falkland Islands (Islas Malvinas)", "FK");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Faroe Islands", "FO");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Fiji", "FJ");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Finland", "FI");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("France", "FR");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("French Guyana", "GF");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("French Polynesia", "PF");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("French Southern Territories", "TF");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Gabon", "GA");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Gambia", "GM");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Georgia", "GE");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Germany", "DE");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Ghana", "GH");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Gibraltar", "GI");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Greece", "GR");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Greenland", "GL");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Grenada", "GD");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Guadeloupe", "GP");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Guam", "GU");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Guatemala", "GT");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Guinea", "GN");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Guinea-Bissau", "GW");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Guyana", "GY");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Haiti", "HT");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Heard Island and McDonald Islands", "HM");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Honduras", "HN");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Hong Kong", "HK");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Hungary", "HU");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Iceland", "IS");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("India", "IN");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Indonesia", "ID");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Iraq", "IQ");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Ireland", "IE");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Israel", "IL");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Italy", "IT");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Jamaica", "JM");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Japan", "JP");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Jordan", "JO");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Kazakhstan", "KZ");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Kenya", "KE");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Kiribati", "KI");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Kuwait", "KW");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Kyrgyzstan", "KG");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Laos", "LA");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Latvia", "LV");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Lebanon", "LB");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Lesotho", "LS");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Liberia", "LR");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Libya", "LY");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Liechtenstein", "LI");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Lithuania", "LT");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Luxembourg", "LU");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Macao", "MO");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Macedonia", "MK");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Madagascar", "MG");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Malawi", "MW");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Malaysia", "MY");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Maldives", "MV");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Mali", "ML");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Malta", "MT");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Marshall Islands", "MH");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Martinique", "MQ");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Mauritania", "MR");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Mauritius", "MU");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Mayotte", "YT");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Mexico", "MX");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Micronesia - Federated States of", "FM");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Moldova", "MD");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Monaco", "MC");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Mongolia", "MN");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Montserrat", "MS");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Morocco", "MA");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Mozambique", "MZ");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Namibia", "NA");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Nauru", "NR");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Nepal", "NP");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Netherlands", "NL");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("New Caledonia", "NC");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("New Zealand", "NZ");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Nicaragua", "NI");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Niger", "NE");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Nigeria", "NG");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Niue", "NU");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Norfolk Island", "NF");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Northern Mariana Islands", "MP");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Norway", "NO");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Oman", "OM");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Pakistan", "PK");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Palau", "PW");
            // This entry breaks the alphabetical order of names: it comes between Palau and
            // Panama.
            YoutubeCategories.YoutubeKeywordToolCountries.Add("West Bank", "PS");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Panama", "PA");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Papua New Guinea", "PG");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Paraguay", "PY");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Peru", "PE");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Philippines", "PH");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Pitcairn", "PN");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Poland", "PL");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Portugal", "PT");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Puerto Rico", "PR");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Qatar", "QA");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Reunion", "RE");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Romania", "RO");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Russia", "RU");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Rwanda", "RW");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Saint Kitts and Nevis", "KN");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Saint Lucia", "LC");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Saint Vincent and the Grenadines", "VC");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Samoa", "WS");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("San Marino", "SM");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Sao Tome and Principe", "ST");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Saudi Arabia", "SA");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Senegal", "SN");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Seychelles", "SC");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Sierra Leone", "SL");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Singapore", "SG");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Slovakia", "SK");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Slovenia", "SI");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Solomon Islands", "SB");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Somalia", "SO");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("South Africa", "ZA");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("South Georgia and the South Sandwich Islands", "GS");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("South Korea", "KR");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Spain", "ES");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Sri Lanka", "LK");
            // "Saint Helena" and "Saint Pierre and Miquelon" come after "Sri Lanka", apart from
            // the other "Saint" entries near Russia.
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Saint Helena", "SH");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Saint Pierre and Miquelon", "PM");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Suriname", "SR");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Svalbard and Jan Mayen", "SJ");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Swaziland", "SZ");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Sweden", "SE");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Switzerland", "CH");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Taiwan", "TW");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Tajikistan", "TJ");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Tanzania", "TZ");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Thailand", "TH");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Togo", "TG");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Tokelau", "TK");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Tonga", "TO");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Trinidad and Tobago", "TT");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Tunisia", "TN");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Turkey", "TR");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Turkmenistan", "TM");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Turks and Caicos Islands", "TC");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Tuvalu", "TV");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Uganda", "UG");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Ukraine", "UA");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("United Arab Emirates", "AE");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("United Kingdom", "GB");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("United States", "US");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("United States Minor Outlying Islands", "UM");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Uruguay", "UY");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Uzbekistan", "UZ");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Vanuatu", "VU");
            // "Holy See (Vatican City State)" and "British Virgin Islands" below are placed near
            // the end rather than under their first letter.
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Holy See (Vatican City State)", "VA");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Venezuela", "VE");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Vietnam", "VN");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("British Virgin Islands", "VG");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("United States Virgin Islands", "VI");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Wallis and Futuna", "WF");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Western Sahara", "EH");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Yemen", "YE");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Zambia", "ZM");
            YoutubeCategories.YoutubeKeywordToolCountries.Add("Zimbabwe", "ZW");
            // Filled last; the table has the same name-to-code shape as the other two.
            YoutubeCategories.YoutubeKeywordToolLanguages = new Dictionary<string, string>();
            // English comes first. The rest fall into two separately ordered alphabetical runs:
            // Chinese to Turkish, then Arabic to Vietnamese.
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("English", "en");
            // The two Chinese entries add a region after an underscore, so they will not match a
            // hyphenated form such as "zh-CN" or a plain "zh".
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Chinese (Simplified Han)", "zh_CN");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Chinese (Traditional Han)", "zh_TW");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Danish", "da");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Dutch", "nl");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Finnish", "fi");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("French", "fr");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("German", "de");
            // Hebrew maps to "iw", the older two-letter code, not "he"; a consumer matching on
            // "he" will not find it.
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Hebrew", "iw");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Italian", "it");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Japanese", "ja");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Korean", "ko");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Norwegian", "no");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Polish", "pl");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Portuguese", "pt");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Russian", "ru");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Spanish", "es");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Swedish", "sv");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Turkish", "tr");
            // The second alphabetical run starts here; Tagalog sits between Estonian and Greek.
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Arabic", "ar");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Bulgarian", "bg");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Catalan", "ca");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Croatian", "hr");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Czech", "cs");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Estonian", "et");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Tagalog", "tl");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Greek", "el");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Hindi", "hi");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Hungarian", "hu");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Icelandic", "is");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Indonesian", "id");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Latvian", "lv");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Lithuanian", "lt");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Romanian", "ro");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Serbian", "sr");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Slovak", "sk");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Slovenian", "sl");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Thai", "th");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Ukrainian", "uk");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Urdu", "ur");
            YoutubeCategories.YoutubeKeywordToolLanguages.Add("Vietnamese", "vi");
        }
    }
}
