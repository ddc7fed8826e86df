// Stand-in for an Entity Framework 6 provider for PostgreSQL, which no package registry serves.
// It gives EF6 the store types of NpgsqlProviderManifest.xml and turns EF's command trees into
// PostgreSQL SQL (NpgsqlSqlGenerator), run through Npgsql with every value as a parameter.
using System;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Xml;

namespace EntityFramework.Npgsql
{
    public class NpgsqlServices : DbProviderServices
    {
        public static readonly NpgsqlServices Instance = new NpgsqlServices();

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            return CreateCommandDefinition(NpgsqlSqlGenerator.Generate(commandTree));
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            // The token is fixed and the connection is never opened, unlike the Npgsql EF6
            // provider, which returns the server's version.
            return "PostgreSQL";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return new NpgsqlProviderManifest();
        }
    }

    public class NpgsqlProviderManifest : DbXmlEnabledProviderManifest
    {
        public NpgsqlProviderManifest()
            : base(XmlReader.Create(typeof(NpgsqlProviderManifest).Assembly.GetManifestResourceStream("NpgsqlProviderManifest.xml")))
        {
        }

        /// <summary>Store type name of an EDM primitive kind.</summary>
        public static string StoreTypeName(PrimitiveTypeKind kind)
        {
            switch (kind)
            {
                case PrimitiveTypeKind.Boolean: return "bool";
                case PrimitiveTypeKind.Int16: return "int2";
                case PrimitiveTypeKind.Int32: return "int4";
                case PrimitiveTypeKind.String: return "text";
                // Only these four kinds map in this stub; any other, such as DateTime or Decimal,
                // throws, unlike the Npgsql EF6 provider, which maps them.
                default: throw new NotSupportedException("Tipo no soportado: " + kind);
            }
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            var kind = ((PrimitiveType)storeType.EdmType).PrimitiveTypeKind;
            var edm = PrimitiveType.GetEdmPrimitiveType(kind);
            return kind == PrimitiveTypeKind.String ? TypeUsage.CreateStringTypeUsage(edm, true, false) : TypeUsage.CreateDefaultTypeUsage(edm);
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            var kind = ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind;
            var store = StoreTypeNameToStorePrimitiveType[StoreTypeName(kind)];
            return kind == PrimitiveTypeKind.String ? TypeUsage.CreateStringTypeUsage(store, true, false) : TypeUsage.CreateDefaultTypeUsage(store);
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            throw new NotSupportedException(informationType);
        }
    }
}
