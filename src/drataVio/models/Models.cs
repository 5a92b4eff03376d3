using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace drataVio.models {
    /// <summary>
    /// The loaded models: each is the shared instance of its ChangeEventSource, null until loaded.
    /// </summary>
    public static class Models {

        /// <summary>
        /// Flags, so a listener can ask for several models at once; the names are the keys of the
        /// server's "models" object.
        /// </summary>
        [Flags]
        public enum Types {
            none    = 0,
            all     = 1 << 0,
            group   = 1 << 1,
            i18n    = 1 << 2,
            con     = 1 << 3,
            user    = 1 << 4,
            town    = 1 << 5,
            map     = 1 << 6,
            payment = 1 << 7,
            wares   = 1 << 8
        }

        public static User user => User.instance;
        public static Town town => Town.instance;
        public static Map map => Map.instance;
        public static Group group => Group.instance;
        public static All all => All.instance;
        public static Constants con => Constants.instance;
        public static Localization i18n => Localization.instance;
        public static Payment payment => Payment.instance;
        public static Wares wares => Wares.instance;

        /// <summary>
        /// Reads models and the profiles inside them: a value typed by a profile interface carries
        /// the short class name in "$type" (e.g. "UserProfile").
        /// </summary>
        public static readonly JsonSerializer serializer = JsonSerializer.Create( new JsonSerializerSettings {
            TypeNameHandling = TypeNameHandling.Auto,
            SerializationBinder = new ShortNameBinder()
        } );

        private static readonly List<KeyValuePair<Types, Action>> _listeners = new List<KeyValuePair<Types, Action>>();

        /// <summary>
        /// Loads the cached constants and texts (the built-in texts without a cache) before the
        /// server answers.
        /// </summary>
        public static void LoadCached() {
            ChangeEventSource<Constants>.MaybeUpdate( Constants.TryReadFromFile() );
            ChangeEventSource<Localization>.MaybeUpdate( Localization.TryReadFromFile() );
            Fire( ChangeEventSource<Constants>.FireIfUpdated() | ChangeEventSource<Localization>.FireIfUpdated() );
        }

        /// <summary>
        /// Applies the server's models: MaybeUpdate each key present, then FireIfUpdated each, so
        /// every handler sees all new data. New constants and texts are cached to file.
        /// </summary>
        public static void Apply( JObject models ) {
            if( models == null )
                return;

            Update<Constants>( models, "con" );
            Update<Localization>( models, "i18n" );
            Update<User>( models, "user" );
            Update<Town>( models, "town" );
            Update<Map>( models, "map" );
            Update<Group>( models, "group" );
            Update<All>( models, "all" );
            Update<Payment>( models, "payment" );
            Update<Wares>( models, "wares" );

            if( models["con"] != null && con.version > 0 )
                con.SaveToFile();
            if( models["i18n"] != null && i18n.version > 0 )
                i18n.SaveToFile();

            Fire( ChangeEventSource<Constants>.FireIfUpdated()
                | ChangeEventSource<Localization>.FireIfUpdated()
                | ChangeEventSource<User>.FireIfUpdated()
                | ChangeEventSource<Town>.FireIfUpdated()
                | ChangeEventSource<Map>.FireIfUpdated()
                | ChangeEventSource<Group>.FireIfUpdated()
                | ChangeEventSource<All>.FireIfUpdated()
                | ChangeEventSource<Payment>.FireIfUpdated()
                | ChangeEventSource<Wares>.FireIfUpdated() );
        }

        private static void Update<T>( JObject models, string key ) where T : ChangeEventSource<T> {
            var data = models[key] as JObject;
            if( data != null )
                ChangeEventSource<T>.MaybeUpdate( data.ToObject<T>( serializer ) );
        }

        /// <summary>
        /// Calls handler once after each Apply that changed any of the given models; like the
        /// Changed events, it is called at once when one of them is loaded already.
        /// </summary>
        public static void AddListener( Types types, Action handler ) {
            _listeners.Add( new KeyValuePair<Types, Action>( types, handler ) );
            if( ( Loaded() & types ) != Types.none )
                handler();
        }

        public static void RemoveListener( Action handler ) {
            _listeners.RemoveAll( l => l.Value == handler );
        }

        private static void Fire( Types fired ) {
            foreach( var l in _listeners.Where( l => ( l.Key & fired ) != Types.none ).ToList() )
                l.Value();
        }

        private static Types Loaded()
            => ChangeEventSource<Constants>.CanFire() | ChangeEventSource<Localization>.CanFire()
             | ChangeEventSource<User>.CanFire() | ChangeEventSource<Town>.CanFire()
             | ChangeEventSource<Map>.CanFire() | ChangeEventSource<Group>.CanFire()
             | ChangeEventSource<All>.CanFire() | ChangeEventSource<Payment>.CanFire()
             | ChangeEventSource<Wares>.CanFire();

        /// <summary>
        /// Maps "$type" short names to the model classes of drataVio.models, and back.
        /// </summary>
        private sealed class ShortNameBinder : ISerializationBinder {
            public Type BindToType( string assemblyName, string typeName )
                => typeof( Models ).Assembly.GetType( "drataVio.models." + typeName )
                   ?? throw new JsonSerializationException( "unknown $type " + typeName );

            public void BindToName( Type serializedType, out string assemblyName, out string typeName ) {
                assemblyName = null;
                typeName = serializedType.Name;
            }
        }
    }
}
