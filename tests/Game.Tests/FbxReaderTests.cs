using Xunit;

/// <summary>The ASCII FBX tokens as FBX.cs reads them.</summary>
public class FbxReaderTests
{
    static string[] All(FBXReader reader)
    {
        bool eof;
        // 1000 is only a cap well above the token count of these inputs.
        return reader.GetTokens(1000, out eof);
    }

    [Fact]
    public void TokensSplitOnSpacesAndCommasWithBracesKeysQuotesAndCommentsKept()
    {
        FBXReader reader = new FBXReader("Model: 2001, \"Model::Plane\" {\n\tP: \"Lcl Translation\",1,2\n}\n;Geometry::Plane, Model::Plane\n*6 {a: 0,1,-3}");
        // Quotes do not group words: "Lcl Translation" splits into two tokens. Comment lines
        // starting with ';' and negative numbers stay whole.
        Assert.Equal(new[] { "Model:", "2001", "\"Model::Plane\"", "{", "P:", "\"Lcl", "Translation\"", "1", "2", "}",
            ";Geometry::Plane", "Model::Plane", "*6", "{", "a:", "0", "1", "-3", "}" }, All(reader));
    }

    [Fact]
    public void ReadUntilAndGetTokensUntilStopBeforeTheirTokenAndEofIsReported()
    {
        FBXReader reader = new FBXReader("a b Properties70: { P: x y P: z } tail");
        bool eof;
        reader.ReadUntilToken("Properties70:");
        // ReadUntilToken leaves its token unread.
        Assert.Equal("Properties70:", reader.NextToken(out eof));
        Assert.Equal(new[] { "{" }, reader.GetTokens(1, out eof));
        Assert.Equal("P:", reader.NextToken(out eof));
        // Reading stops before any of the stop tokens and does not consume it.
        Assert.Equal(new[] { "x", "y" }, reader.GetTokensUntilToken(out eof, "P:", "}"));
        Assert.Equal("P:", reader.NextToken(out eof));
        Assert.Equal(new[] { "z" }, reader.GetTokensUntilToken(out eof, "P:", "}"));
        Assert.False(eof);
        reader.ReadUntilToken("missing");
        // After a failed search the reader is at the end: it returns an empty token and eof.
        Assert.Equal("", reader.NextToken(out eof));
        Assert.True(eof);
        Assert.Empty(reader.GetTokens(3, out eof));
        Assert.True(eof);

        FBXReader last = new FBXReader("}");
        Assert.Equal("}", last.NextToken(out eof));
        // eof is reported together with the last token, not on a later call.
        Assert.True(eof);
    }

    [Fact]
    public void ParseFindsGeometryModelPropertiesAndTheConnection()
    {
        FBX fbx = new UnityEngine.GameObject("fbx").AddComponent<FBX>();
        var elements = fbx.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Data", "plane.fbx")));
        FBXElement geometry = elements.Find(e => e.ObjectType == "Geometry");
        FBXElement model = elements.Find(e => e.ObjectType == "Model");
        FBXElement connection = elements.Find(e => e.ObjectType == "Connection");
        Assert.Equal("1001", geometry.Id);
        // 12 floats make 4 vertices of 3 coordinates.
        Assert.Equal(12, geometry.GetProperty<float[]>("Vertex").Length);
        // A negative index closes a polygon and stands for its bitwise complement: -3 is 2 and -4
        // is 3, which gives 0 1 2 and 0 2 3.
        Assert.Equal(new[] { 0, 1, -3, 0, 2, -4 }, geometry.GetProperty<int[]>("VertexIndex"));
        // 16 floats make 8 UV pairs.
        Assert.Equal(16, geometry.GetProperty<float[]>("UV").Length);
        Assert.Null(geometry.GetProperty<int[]>("Edges"));
        Assert.Equal("\"Model::Plane\"", model.Properties[1]);
        // The property is keyed by its quoted name, and the value list repeats that name first.
        Assert.Equal(new[] { "\"Lcl Scaling\"", "\"Lcl Scaling\"", "\"\"", "\"A\"", "200", "200", "200" },
            model.GetProperty<FBXElement>("Property70").GetProperty<string[]>("\"Lcl Scaling\""));
        Assert.Equal(new[] { "1001", "2001" }, connection.Properties);
        Assert.Equal(3, elements.Count);
    }
}
