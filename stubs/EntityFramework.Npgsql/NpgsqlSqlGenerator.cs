// Stand-in part of the EF6 provider for PostgreSQL (see NpgsqlServices.cs): writes SQL for the
// command trees that the phonebook's queries, inserts, updates, deletes and link changes produce.
// Each relational node becomes one SELECT over its input as a subquery; the columns of a row are
// flattened and named by their path ("Extent1.IdArea"), so a property path reads one column.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;
using Npgsql;

namespace EntityFramework.Npgsql
{
    internal class NpgsqlSqlGenerator
    {
        private readonly NpgsqlCommand command = new NpgsqlCommand();

        public static NpgsqlCommand Generate(DbCommandTree tree)
        {
            var generator = new NpgsqlSqlGenerator();
            var command = generator.command;
            foreach (var parameter in tree.Parameters)
            {
                command.Parameters.Add(new NpgsqlParameter(parameter.Key, DbTypeOf(parameter.Value)));
            }

            // Only query, insert, update and delete trees are handled; a function command tree
            // throws here, unlike the Npgsql EF6 provider.
            if (tree is DbQueryCommandTree query)
                command.CommandText = generator.Relational(query.Query);
            else if (tree is DbInsertCommandTree insert)
                command.CommandText = generator.Insert(insert);
            else if (tree is DbUpdateCommandTree update)
                command.CommandText = generator.Update(update);
            else if (tree is DbDeleteCommandTree delete)
                command.CommandText = "DELETE FROM " + Table(delete.Target) + " WHERE " + generator.Scalar(delete.Predicate);
            else
                throw new NotSupportedException(tree.GetType().Name);
            return command;
        }

        private static string Q(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        private static string Join(string prefix, string leaf)
        {
            return prefix == "" ? leaf : leaf == "" ? prefix : prefix + "." + leaf;
        }

        private static string Table(DbExpressionBinding target)
        {
            var set = ((DbScanExpression)target.Expression).Target;
            return Q(set.Schema) + "." + Q(set.Table ?? set.Name) + " AS " + Q(target.VariableName);
        }

        private static DbType DbTypeOf(TypeUsage type)
        {
            switch (((PrimitiveType)type.EdmType).PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Boolean: return DbType.Boolean;
                case PrimitiveTypeKind.Int16: return DbType.Int16;
                case PrimitiveTypeKind.Int32: return DbType.Int32;
                case PrimitiveTypeKind.String: return DbType.String;
                default: throw new NotSupportedException(type.EdmType.Name);
            }
        }

        /// <summary>The column paths of a row type, in property order; a primitive type has one, "".</summary>
        private static IEnumerable<string> Leaves(TypeUsage type)
        {
            if (type.EdmType is PrimitiveType)
                return new[] { "" };
            var properties = type.EdmType is EntityType entity ? entity.Properties : ((RowType)type.EdmType).Properties;
            return properties.SelectMany(p => Leaves(p.TypeUsage).Select(l => Join(p.Name, l)));
        }

        private string Relational(DbExpression e)
        {
            switch (e)
            {
                case DbScanExpression scan:
                    return "SELECT " + string.Join(", ", scan.Target.ElementType.Members.Select(p => Q(p.Name)))
                        + " FROM " + Q(scan.Target.Schema) + "." + Q(scan.Target.Table ?? scan.Target.Name);
                case DbFilterExpression filter:
                    return From(filter.Input) + " WHERE " + Scalar(filter.Predicate);
                case DbProjectExpression project:
                    return "SELECT " + string.Join(", ", Items(project.Projection, "")) + " FROM (" + Relational(project.Input.Expression) + ") AS " + Q(project.Input.VariableName);
                case DbSortExpression sort:
                    return From(sort.Input) + OrderBy(sort.SortOrder);
                case DbLimitExpression limit when limit.Argument is DbSortExpression sorted:
                    return From(sorted.Input) + OrderBy(sorted.SortOrder) + " LIMIT " + Scalar(limit.Limit);
                case DbLimitExpression limit:
                    return "SELECT * FROM (" + Relational(limit.Argument) + ") AS \"limit\" LIMIT " + Scalar(limit.Limit);
                case DbJoinExpression join when join.ExpressionKind == DbExpressionKind.InnerJoin:
                    return "SELECT " + Flatten(join.Left) + ", " + Flatten(join.Right) + " FROM (" + Relational(join.Left.Expression) + ") AS " + Q(join.Left.VariableName)
                        + " INNER JOIN (" + Relational(join.Right.Expression) + ") AS " + Q(join.Right.VariableName) + " ON " + Scalar(join.JoinCondition);
                default:
                    // Only these node kinds become SQL in this stub; other shapes such as GroupBy,
                    // Distinct, Skip or outer joins throw NotSupportedException, unlike the Npgsql
                    // EF6 provider, which translates them.
                    throw new NotSupportedException(e.ExpressionKind.ToString());
            }
        }

        private string From(DbExpressionBinding input)
        {
            return "SELECT * FROM (" + Relational(input.Expression) + ") AS " + Q(input.VariableName);
        }

        private string OrderBy(IList<DbSortClause> keys)
        {
            return " ORDER BY " + string.Join(", ", keys.Select(k => Scalar(k.Expression) + (k.Ascending ? " ASC" : " DESC")));
        }

        /// <summary>The columns of one join input, renamed with the input's name in front.</summary>
        private string Flatten(DbExpressionBinding input)
        {
            return string.Join(", ", Leaves(input.VariableType).Select(l => Q(input.VariableName) + "." + Q(l) + " AS " + Q(Join(input.VariableName, l))));
        }

        /// <summary>The select items of a projection, a row flattened into one item a column.</summary>
        private IEnumerable<string> Items(DbExpression e, string name)
        {
            if (e is DbNewInstanceExpression instance && !(e.ResultType.EdmType is PrimitiveType))
            {
                var properties = ((StructuralType)e.ResultType.EdmType).Members;
                return instance.Arguments.SelectMany((a, i) => Items(a, Join(name, properties[i].Name)));
            }
            return new[] { Scalar(e) + " AS " + Q(name) };
        }

        /// <summary>The column path of a chain of property reads over a variable.</summary>
        private static string Path(DbExpression e, out string variable)
        {
            if (e is DbPropertyExpression property)
                return Join(Path(property.Instance, out variable), property.Property.Name);
            variable = ((DbVariableReferenceExpression)e).VariableName;
            return "";
        }

        private string Parameter(object value, TypeUsage type)
        {
            var name = "cp" + command.Parameters.Count;
            command.Parameters.Add(new NpgsqlParameter(name, DbTypeOf(type)) { Value = value });
            return "@" + name;
        }

        private string Scalar(DbExpression e)
        {
            switch (e)
            {
                case DbPropertyExpression _:
                    var path = Path(e, out var variable);
                    return Q(variable) + "." + Q(path);
                case DbConstantExpression constant:
                    return Parameter(constant.Value, constant.ResultType);
                case DbNullExpression _:
                    return "NULL";
                case DbParameterReferenceExpression parameter:
                    return "@" + parameter.ParameterName;
                case DbComparisonExpression comparison:
                    var op = comparison.ExpressionKind == DbExpressionKind.Equals ? " = " : comparison.ExpressionKind == DbExpressionKind.NotEquals ? " <> "
                        : comparison.ExpressionKind == DbExpressionKind.LessThan ? " < " : comparison.ExpressionKind == DbExpressionKind.LessThanOrEquals ? " <= "
                        : comparison.ExpressionKind == DbExpressionKind.GreaterThan ? " > " : " >= ";
                    return "(" + Scalar(comparison.Left) + op + Scalar(comparison.Right) + ")";
                case DbAndExpression and:
                    return "(" + Scalar(and.Left) + " AND " + Scalar(and.Right) + ")";
                case DbOrExpression or:
                    return "(" + Scalar(or.Left) + " OR " + Scalar(or.Right) + ")";
                case DbIsNullExpression isNull:
                    return "(" + Scalar(isNull.Argument) + " IS NULL)";
                case DbCastExpression cast:
                    return "CAST(" + Scalar(cast.Argument) + " AS " + NpgsqlProviderManifest.StoreTypeName(((PrimitiveType)cast.ResultType.EdmType).PrimitiveTypeKind) + ")";
                case DbFunctionExpression function when function.Function.NamespaceName == "Edm" && function.Function.Name == "IndexOf":
                    // IndexOf(wanted, text) is the position of wanted in text, from 1, or 0.
                    return "STRPOS(" + Scalar(function.Arguments[1]) + ", " + Scalar(function.Arguments[0]) + ")";
                default:
                    // Other scalar nodes, such as arithmetic, LIKE or most canonical functions,
                    // throw here, unlike the Npgsql EF6 provider.
                    throw new NotSupportedException(e.ExpressionKind.ToString());
            }
        }

        private string Insert(DbInsertCommandTree tree)
        {
            return "INSERT INTO " + Table(tree.Target)
                + " (" + string.Join(", ", tree.SetClauses.Cast<DbSetClause>().Select(c => Q(((DbPropertyExpression)c.Property).Property.Name))) + ")"
                + " VALUES (" + string.Join(", ", tree.SetClauses.Cast<DbSetClause>().Select(c => Scalar(c.Value))) + ")" + Returning(tree.Returning);
        }

        private string Update(DbUpdateCommandTree tree)
        {
            return "UPDATE " + Table(tree.Target)
                + " SET " + string.Join(", ", tree.SetClauses.Cast<DbSetClause>().Select(c => Q(((DbPropertyExpression)c.Property).Property.Name) + " = " + Scalar(c.Value)))
                + " WHERE " + Scalar(tree.Predicate) + Returning(tree.Returning);
        }

        private string Returning(DbExpression returning)
        {
            return returning == null ? "" : " RETURNING " + string.Join(", ", Items(returning, ""));
        }
    }
}
