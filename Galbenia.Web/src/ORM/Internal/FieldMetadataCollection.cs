/*
 * A table's field mappings, in the order the properties were read.
 */
using System.Collections.Generic;

namespace Galbenia.Web.ORM.Internal
{
	internal sealed class FieldMetadataCollection : List<FieldMetadata>
	{
	}
}
