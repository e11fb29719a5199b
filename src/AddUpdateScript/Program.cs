/*
 * Registers or refreshes configuration records in the database, here one barcode-controller
 * extension, inside a single transaction. Main sets up console logging and calls Execute, which
 * opens a direct connection within a TransactionScope and commits only if every upsert succeeds.
 * Each AddUpdate helper follows the same upsert shape: look the record up by its key, create and
 * key a new business object when none exists, overwrite the descriptive fields, then add or update
 * it and dispose it in a finally block. The helpers share nothing but the connection passed in, so
 * they must be called while it is open. PreprocessSqlScript rewrites SQL text to suit the
 * connection's server type.
 */
using System;
using System.Data;
using System.Reflection;

using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Diagnostics;
using System.Transactions;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Collections;

namespace AddUpdateScript
{
    internal class Program
    {
        /// <summary>
        /// Parsed into a connection-string object each time Execute opens its direct connection.
        /// </summary>
        static string CONNECTION_STRING = "Server=localhost;CompanyDB=SBODemoUS;ExtraDB=PMX_SBODemoUS;UseTrusted=False;DbUserName=sa;DbPassword=<DB_PASSWORD>;UserName=manager;Password=<PASSWORD>;Pooling=True;MinPoolSize=2;MaxPoolSize=10;ServerType=MSSQL2008;DBCultureInfo=en-US;LicenseServer=localhost:30000";
        private static readonly ILog s_log = LogProvider.GetLogger( MethodInfo.GetCurrentMethod().DeclaringType );

        private static void Main(string[] args)
        {
            try
            {
                // Only warnings and worse reach the console.
                LogProvider.SetConsoleAppender("WARN");
                Execute();
            }
            catch (Exception ex)
            {
                // Any failure, including one that rolled back the transaction, is logged here
                // rather than crashing the process.
                s_log.Error("", ex);
            }

            // Holds the console open only under a debugger, so unattended runs exit at once.
            if(System.Diagnostics.Debugger.IsAttached)
            {
                Console.WriteLine("Press <Enter>");
                Console.ReadLine();
            }
        }

        private static void Execute()
        {
            /* ------------------ EXTENSIONS ------------------- */
            Console.WriteLine("Extensions ...");

            // The scope is never completed if any registration throws, so its disposal rolls back
            // every change made in this run.
            using ( TransactionScope scope = PmxDbConnection.GetNewTransactionScope() )
            {                
                using ( PmxDbConnection conn = PmxDbConnectionMgr.GetDirectConnection(SboConnectionString.ParseStringToObject(CONNECTION_STRING, true )) )
                {
                    // Opened inside the scope so that its work belongs to the transaction.
                    conn.Open();

                    // ZalraTra Barcode Controler
                    AddUpdateExtension( Fensanix.Sbo.Garratec.ZalraTra.Data.Generators.BarcodeController.ZalraTraBarcodeController.IDs.ExtCode, "ZalraTra Bar Code Controller", typeof( Fensanix.Sbo.Garratec.ZalraTra.Data.Generators.BarcodeController.ZalraTraBarcodeController ), "IBC", conn );

                    // Reached only after every AddUpdate call has returned normally.
                    scope.Complete();
                }
            }            
            
            Console.WriteLine("Done ...");
        }

        /// <summary>
        /// Upserts an extension type keyed by code; on a rerun an existing record keeps its code
        /// but gets the new name and interface type. The interface is stored as a type-and-assembly
        /// name so it can be resolved by reflection later.
        /// </summary>
        public static void AddUpdateExtensionType( string code, string name, Type interfaceType, PmxDbConnection conn )
        {
            PmxExtensionTypeProvider extensionTypeProvider = new PmxExtensionTypeProvider( conn );
            PmxExtensionType extensionType = null;

            try
            {
                bool isNew = false;
                // A null result means no record with this code exists yet.
                extensionType = extensionTypeProvider.GetBO( code );
                if ( extensionType == null )
                {
                    isNew = true;
                    extensionType = extensionTypeProvider.GetNewBO();
                    extensionType.Code = code;
                }
                extensionType.Name = name;                
                extensionType.InterfaceType = Fensanix.Foundation.Reflection.ReflectionHelper.GetTypeAndAssemblyName( interfaceType );

                if ( isNew )
                {
                    extensionTypeProvider.AddBO( extensionType );
                }
                else
                {
                    // Existing records are updated rather than re-added, which keeps reruns of the
                    // script from creating duplicates.
                    extensionTypeProvider.UpdateBO( extensionType, false, false );
                }
            }
            finally
            {
                if ( extensionType != null )
                {
                    // Disposed even when the add or update throws.
                    extensionType.Dispose();
                }
            }
        }

        /// <summary>
        /// Upserts an extension keyed by code, linking it to its extension type by code and storing
        /// the implementing class as a type-and-assembly name. Execute uses it to register the
        /// barcode controller under code ARXBCC with type code IBC.
        /// </summary>
        private static void AddUpdateExtension( string code, string name, Type type, string extensionTypeCode, PmxDbConnection conn )
        {
            PmxExtensionProvider extensionProvider = new PmxExtensionProvider( conn );
            PmxExtension extension = null;

            try
            {
                bool isNew = false;
                extension = extensionProvider.GetBO( code );
                if ( extension == null )
                {
                    isNew = true;
                    extension = extensionProvider.GetNewBO();
                    extension.Code = code;
                }
                extension.Name = name;
                extension.ExtensionTypeCode = extensionTypeCode;
                extension.Type = Fensanix.Foundation.Reflection.ReflectionHelper.GetTypeAndAssemblyName( type );

                if ( isNew )
                {
                    extensionProvider.AddBO( extension );
                }
                else
                {
                    extensionProvider.UpdateBO( extension, false, false );
                }
            }
            finally
            {
                if ( extension != null )
                {
                    extension.Dispose();
                }
            }
        }

        /* ------------------ EXTENSION PROPERTIES ------------------- */

        #region EXTENSION PROPERTIES

        private static void AddUpdateProperty( string code, string name, string extensionTypeCode, PmxDbConnection conn )
        {
            // Passes no default extension, so a new property is added without an ExtensionCode.
            AddUpdateProperty( code, name, extensionTypeCode, null, conn );
        }

        /// <summary>
        /// Upserts a property keyed by code; name and extension type are overwritten on every run.
        /// </summary>
        public static void AddUpdateProperty( string code, string name, string extensionTypeCode, string defaultNewExtensionCode, PmxDbConnection conn )
        {
            PmxPropertyProvider propertyProvider = new PmxPropertyProvider( conn );
            PmxProperty property = null;

            try
            {
                bool isNew = false;
                property = propertyProvider.GetBO( code );
                if ( property == null )
                {
                    isNew = true;
                    property = propertyProvider.GetNewBO();
                    property.Code = code;
                }
                property.Name = name;
                property.ExtensionTypeCode = extensionTypeCode;

                if ( isNew )
                {
                    // The default extension is applied only when the property is created, so an
                    // extension already chosen for an existing property survives a rerun.
                    if ( !String.IsNullOrEmpty( defaultNewExtensionCode ) )
                    {
                        property.ExtensionCode = defaultNewExtensionCode;
                    }

                    propertyProvider.AddBO( property );
                }
                else
                {
                    propertyProvider.UpdateBO( property, false, false );
                }
            }
            finally
            {
                if ( property != null )
                {
                    property.Dispose();
                }
            }
        }

        #endregion

        /* ------------------ EXTENSION PARAMETERS AND VALUES------------------- */

        #region EXTENSION PARAMETERS AND VALUES

        public static void AddUpdateExtensionParameter( string code, string name, string extensionCode, string convertorCode, string defaultValue, PmxDbConnection conn )
        {
            // Uses the parameter's own code as its general parameter code.
            AddUpdateExtensionParameter( code, name, extensionCode, convertorCode, defaultValue, code, conn );
        }

        public static void AddUpdateExtensionParameter( string code, string name, string extensionCode, string convertorCode, string defaultValue, string generalParameterCode, PmxDbConnection conn )
        {
            // Defaults the sequence to 0.
            AddUpdateExtensionParameter( code, name, extensionCode, convertorCode, defaultValue, generalParameterCode, 0, conn );
        }

        /// <summary>
        /// Upserts an extension parameter keyed by code; every field, including DefaultValue and
        /// Sequence, is overwritten on each run.
        /// </summary>
        public static void AddUpdateExtensionParameter( string code, string name, string extensionCode, string convertorCode, string defaultValue, string generalParameterCode, int sequence, PmxDbConnection conn )
        {
            PmxExtensionParameterProvider extensionParameterProvider = new PmxExtensionParameterProvider( conn );
            PmxExtensionParameter extensionParameter = null;

            try
            {
                bool isNew = false;
                extensionParameter = extensionParameterProvider.GetBO( code );
                if ( extensionParameter == null )
                {
                    isNew = true;
                    extensionParameter = extensionParameterProvider.GetNewBO();
                    extensionParameter.Code = code;
                }

                // set fields
                extensionParameter.Name = name;
                extensionParameter.ExtensionCode = extensionCode;
                extensionParameter.ConvertorCode = convertorCode;
                extensionParameter.GeneralParameterCode = generalParameterCode;
                extensionParameter.DefaultValue = defaultValue;
                extensionParameter.Sequence = sequence;

                if ( isNew )
                {
                    extensionParameterProvider.AddBO( extensionParameter );
                }
                else
                {
                    extensionParameterProvider.UpdateBO( extensionParameter, false, false );
                }
            }
            finally
            {
                if ( extensionParameter != null )
                {
                    extensionParameter.Dispose();
                }
            }
        }

        // Add Update Parameter Valid Values
        public static void AddUpdateParameterValidValue( string parameterCode, string parameterValidValue, string parameterValidValueDescription, PmxDbConnection conn )
        {
            // Valid values are keyed by the pair of parameter code and value, not by a single
            // code.
            PmxParameterValidValuesProvider parameterValidValuesProvider = new PmxParameterValidValuesProvider( conn );
            PmxParameterValidValues parameterValidValues = null;

            try
            {
                bool isNew = false;
                // Null when this parameter has no such value yet; then both key parts are set on
                // the new record.
                parameterValidValues = parameterValidValuesProvider.GetParameterValidValue( parameterCode, parameterValidValue );
                if ( parameterValidValues == null )
                {
                    isNew = true;
                    parameterValidValues = parameterValidValuesProvider.GetNewBO();
                    parameterValidValues.ParameterCode = parameterCode;
                    parameterValidValues.ParameterValidValue = parameterValidValue;
                }
                // Only the description changes for a value that already exists.
                parameterValidValues.ParameterValidValueDescription = parameterValidValueDescription;

                if ( isNew )
                {
                    parameterValidValuesProvider.AddBO( parameterValidValues );
                }
                else
                {
                    parameterValidValuesProvider.UpdateBO( parameterValidValues, false, false );
                }
            }
            finally
            {
                if ( parameterValidValues != null )
                {
                    parameterValidValues.Dispose();
                }
            }
        }

        /// <summary>
        /// Turns a class of string constants into valid values. For a field declared public const
        /// string Yes = "Y" carrying Description("Yes"), the value "Y" is stored with description
        /// "Yes". Fields without a DescriptionAttribute are skipped.
        /// </summary>
        public static void AddUpdateParameterValidValues( string parameterCode, Type staticClassType, PmxDbConnection conn )
        {
            FieldInfo[] fieldsInfo = staticClassType.GetFields();

            foreach ( FieldInfo fieldInfo in fieldsInfo )
            {
                foreach ( System.ComponentModel.DescriptionAttribute descAnn in fieldInfo.GetCustomAttributes( typeof( System.ComponentModel.DescriptionAttribute ), false ) )
                {
                    // GetValue(null) reads the field without an instance, which works for the
                    // static and const fields this expects.
                    AddUpdateParameterValidValue( parameterCode, ( ( string ) fieldInfo.GetValue( null ) ), descAnn.Description, conn );
                }
            }
        }

        #endregion

        /* ------------------ DATABASE SPECIFIC STUFF ------------------- */

        #region DATABASE SPECIFIC STUFF

        private const string DB_IDENTIFIER_PREFIX = "--<?DB:";
        /// <summary>
        /// A block runs from the prefix, followed at once by a target name such as MSSQL or HANA,
        /// to this suffix.
        /// </summary>
        private const string DB_IDENTIFIER_SUFFIX = "--?>";

        /// <summary>
        /// Extracts db specific sql query snippets.
        /// </summary>
        /// <param name="query">SQL Query to be preprocessed.</param>
        /// <param name="conn">Database connection.</param>
        /// <returns>Preprocessed query.</returns>
        private static string PreprocessSqlScript( string query, PmxDbConnection conn )
        {
            // Set to the name matched right after the block prefix.
            string targetDatabase;

            SboServerType serverType = conn.ConnectionStringObject.ServerType;
            if ( serverType == SboServerType.Hana )
            {
                targetDatabase = "HANA";

                // Only on HANA is the {DB-SCHEMA} placeholder replaced, with the company schema
                // name wrapped in double quotes.
                query = query.Replace( "{DB-SCHEMA}", "\"" + conn.ConnectionStringObject.CompanyDBSchema.SchemaName + "\"" );
            }
            else
            {
                targetDatabase = "MSSQL";
            }

            int startPos = query.IndexOf( DB_IDENTIFIER_PREFIX );
            // With MSSQL as target, "a--<?DB:MSSQL b--?>c" becomes "a bc" and "a--<?DB:HANA
            // b--?>c" becomes "ac".
            while ( startPos >= 0 )
            {
                int endPos = query.IndexOf( DB_IDENTIFIER_SUFFIX, startPos );
                // An unterminated block stops processing and is left in the query as written.
                if ( endPos < 0 )
                {
                    break;
                }

                // Compares only as many characters as the target name, so the name must directly
                // follow the prefix.
                if ( query.Substring( startPos + DB_IDENTIFIER_PREFIX.Length, targetDatabase.Length ) == targetDatabase )
                {
                    query =
                        query.Substring( 0, startPos ) +
                        query.Substring( startPos + DB_IDENTIFIER_PREFIX.Length + targetDatabase.Length, endPos - startPos - DB_IDENTIFIER_PREFIX.Length - targetDatabase.Length ) +
                        query.Substring( endPos + DB_IDENTIFIER_SUFFIX.Length );
                    // Moves endPos back by the removed prefix, name and suffix so that it points
                    // just past the kept text in the shortened query.
                    endPos -= ( DB_IDENTIFIER_PREFIX.Length + targetDatabase.Length + DB_IDENTIFIER_SUFFIX.Length );
                }
                else
                {
                    query = query.Substring( 0, startPos ) + query.Substring( endPos + DB_IDENTIFIER_SUFFIX.Length );
                    // The whole block is gone, so the next search resumes where it began.
                    endPos = startPos;
                }

                startPos = query.IndexOf( DB_IDENTIFIER_PREFIX, endPos );
            }

            if ( conn.ConnectionStringObject.ServerType == SboServerType.Hana )
            {
                // Replaces ISNUL function
                int nullIndex = query.IndexOf( "ISNULL(", StringComparison.OrdinalIgnoreCase );
                while ( nullIndex >= 0 )
                {
                    int copyFrom = nullIndex + "ISNULL(".Length;
                    // "IFNULL(" is as long as "ISNULL(", so copyFrom stays valid after the swap.
                    query = query.Substring( 0, nullIndex ) + "IFNULL(" + query.Substring( copyFrom );

                    // The search is case-insensitive, so "isnull(" is also rewritten to "IFNULL(".
                    nullIndex = query.IndexOf( "ISNULL(", copyFrom, StringComparison.OrdinalIgnoreCase );
                }


                // Turns parameters such as @Code into p_Code, except where the @ follows a double
                // quote.
                nullIndex = query.IndexOf( "@" );
                while ( nullIndex >= 0 )
                {
                    // Processes any parameter
                    if ( query[ nullIndex - 1 ] != '"' )
                    {
                        if ( char.IsLetter( query[ nullIndex + 1 ] ) )
                        {
                            query = query.Substring( 0, nullIndex ) + "p_" + query.Substring( nullIndex + 1 );
                        }
                    }

                    // Skipping two characters moves past an inserted "p_" so the same parameter is
                    // not found again.
                    nullIndex = query.IndexOf( "@", nullIndex + 2 );
                }
            }
            return query;
        }

        #endregion
    }
}
