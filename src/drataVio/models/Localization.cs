/*
 * Provides the texts for App.Culture's two-letter language from a version-named cache, falling
 * back to the text asset bundled in Resources and then to an empty table. Lookups can replace
 * &&name&& placeholders with given values, and Get marks missing keys with a leading # instead of
 * returning null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using drataVio.core;

namespace drataVio.models {
    public sealed class Localization : ChangeEventSource<Localization> {
        private static readonly string SERIALIZATION_FILE       = "i18n_{0}-" + App.APP_VERSION + ".data";
        private static readonly string ALL_SERIALIZATION_FILES  = "i18n*.data";

        public Dictionary<string, string> texts;
        public override Models.Types type { get { return Models.Types.i18n; } }

        public static Localization TryReadFromFile() {
            var filename = string.Format( SERIALIZATION_FILE, App.Culture.TwoLetterISOLanguageName );
            
            var serializer = new FileSerializer<Localization>();
            var cached = serializer.Load( filename );

            if( cached == null ) {
                // use internal localization as default (per build)
                var data = Resources.Load<TextAsset>( "Localization/i18n_" + App.Culture.TwoLetterISOLanguageName );
                // Bundled texts get version 0; a missing asset gives an empty table, so every Get
                // then returns "#" plus the key.
                return data == null ? new Localization( new Dictionary<string, string>(), 0 ) : new Localization( JsonHelper.Deserialize<Dictionary<string,string>>( data.text ), 0 );
            }
            else {
                Debug.Log( "loaded i18n at version " + cached.version );
                return cached;
            }
        }

        [JsonConstructor]
        public Localization( Dictionary<string,string> texts, int version ) {
            this.texts = texts;
            this.version = version;
        }

        public void SaveToFile() {
            var filename = string.Format( SERIALIZATION_FILE, App.Culture.TwoLetterISOLanguageName );

            var serializer = new FileSerializer<Localization>();
            serializer.SaveOne( filename, ALL_SERIALIZATION_FILES, this );
        }

        /// <summary>
        /// A missing key becomes "#" + key, for example "#quest.12", so gaps show on screen instead
        /// of failing.
        /// </summary>
        public string Get( string key )
            => TryGet( key ) ?? ( "#" + key );

        public string Get( string key, params object[] args )
            => TryGet( key, args ) ?? ( "#" + key );

        public string TryGet( string key ) {
            string s;
            if( !texts.TryGetValue( key, out s ) )
                return null;

            return s;
        }

        /// <summary>
        /// Args are name/value pairs: text "Reach &amp;&amp;stageNum&amp;&amp; points" with args
        /// ("stageNum", "1,000") gives "Reach 1,000 points". An odd count, a non-string name or a
        /// null value logs an error and returns "#ERROR#" + key. A missing key returns null before
        /// the args are checked.
        /// </summary>
        public string TryGet( string key, params object[] args ) {
            string s;
            if( !texts.TryGetValue( key, out s ) )
                return null;
            if( (args.Length & 0x01) == 0x01 ) {
                Debug.LogError( "Get("+key+") w/ invalid args = "+JsonHelper.Serialize( args ) );
                return "#ERROR#" + key;
            }

            var builder = new StringBuilder( s );
            for( int i = 0, N = args.Length; i < N; i += 2 ) {
                if( !(args[i] is string) || args[i + 1] == null ) {
                    Debug.LogError( "Get(" + key + ") w/ invalid args = " + JsonHelper.Serialize( args ) );
                    return "#ERROR#" + key;
                }
                builder.Replace( "&&" + args[i] + "&&", args[i + 1].ToString() );
            }

            return builder.ToString();
        }
    }
}
