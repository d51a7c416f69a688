/*
 * Runs an XSLT stylesheet, given by path or stream, over XML and returns the output.
 */
using System.IO;
using System.Collections;

namespace Galvavio.Ultrascale
{
/// <exclude />
interface IXslTransform
{
	Stream Run( Stream xml, string xslFilePath, Hashtable parameters );
	Stream Run( Stream xml, Stream xslStream, Hashtable parameters );
}
}
