using System.Runtime.InteropServices;
using MelsaRen;

/// <summary>
/// Merging meshes into one and extracting a part of a mesh by feature labels: the engine side of
/// ViewerObject.SetMeshByMerging and ExtractMeshPart, over IMesh.CopyInto. Both carry the
/// confidentiality of their sources over to the result.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// Replaces the content of target by the vertices and triangles of the count meshes of
    /// sources, in order, each moved by its native transform in matrices (16 floats, row vectors
    /// p' = p * M; matrices or an entry null for none); null sources are skipped and target may
    /// be one of them. Vertex numbers are kept with keepVertexNumbers, otherwise each vertex is
    /// numbered by its new index. Target keeps its metadata; with mergeMetaData the entries of
    /// all sources are added, a later source's entry replacing an earlier one of the same name. Either way the confidentiality enforcement flags of every source
    /// are added to target, and IsConfidentialActivated(Flags) become the largest value and the
    /// union of the sources' flags where any source has them.
    /// </summary>
    internal static unsafe void Mesh_Merge(IMesh* target, IMesh** sources, float** matrices, int count,
        [MarshalAs(UnmanagedType.U1)] bool keepVertexNumbers, [MarshalAs(UnmanagedType.U1)] bool mergeMetaData)
    {
        IMesh* merged = IMesh.Create();
        for (int i = 0; i < count; i++)
        {
            if (sources[i] != null)
            {
                merged->CopyInto(sources[i], matrices == null ? null : matrices[i], keepVertexNumbers, 0, 0);
            }
        }
        if (mergeMetaData)
        {
            System.Collections.Generic.SortedDictionary<string, MetaData> entries = merged->GetMetaDataEntries();
            foreach (System.Collections.Generic.KeyValuePair<string, MetaData> entry in target->GetMetaDataEntries())
            {
                entries[entry.Key] = entry.Value.Copy();
            }
            for (int i = 0; i < count; i++)
            {
                if (sources[i] != null)
                {
                    foreach (System.Collections.Generic.KeyValuePair<string, MetaData> entry in sources[i]->GetMetaDataEntries())
                    {
                        entries[entry.Key] = entry.Value.Copy();
                    }
                }
            }
        }
        int? activated = null, flags = null;
        bool cryptoOnly = false, forgedOnly = false;
        for (int i = 0; i < count; i++)
        {
            if (sources[i] != null)
            {
                activated = MaxOrNull(activated, sources[i]->GetMetaData_Int(NativeModule.IsConfidentialActivatedMetaData));
                int? f = sources[i]->GetMetaData_Int(NativeModule.IsConfidentialActivatedFlagsMetaData);
                flags = f.HasValue ? (flags.GetValueOrDefault() | f.Value) : flags;
                cryptoOnly |= NativeModule.IsSaveMeshToFileAllowCryptoOnly(sources[i]);
                forgedOnly |= NativeModule.IsOutputAsForgedMeshOnly(sources[i]);
            }
        }
        if (mergeMetaData)
        {
            target->SwapContent(merged, true);
        }
        else
        {
            target->TakeContentFrom(merged);
        }
        if (cryptoOnly)
        {
            NativeModule.EnforceSaveMeshToFileAllowCryptoOnly(target);
        }
        if (forgedOnly)
        {
            NativeModule.EnforceOutputAsForgedMeshOnly(target);
        }
        if (activated.HasValue)
        {
            target->SetMetaData_Int(NativeModule.IsConfidentialActivatedMetaData, activated);
        }
        if (flags.HasValue)
        {
            target->SetMetaData_Int(NativeModule.IsConfidentialActivatedFlagsMetaData, flags);
        }
        IMesh.Delete(merged);
    }

    private static int? MaxOrNull(int? a, int? b)
    {
        if (!a.HasValue)
        {
            return b;
        }
        return b.HasValue ? System.Math.Max(a.Value, b.Value) : a;
    }

    /// <summary>
    /// Replaces the content of target by the part of source that the feature label filters
    /// keep, and gives target source's confidentiality (NativeModule.CopyIsConfidentialActivatedFlags).
    /// A vertex is kept unless it carries a bit of ignoreTheseFeatureLabels, and only if it
    /// carries a bit of restrictToTheseFeatureLabels and a bit of restrictToTheseVertexLabels
    /// (each filter off when 0). A triangle is kept when its three corners are; with
    /// restrictByTriangleLabels also only if its label, the labels its three corners share,
    /// holds every bit of triangleLabelFilterAND and a bit of restrictToTheseTriangleLabels (each
    /// off when 0). Vertex numbers are kept. Source is unchanged; target may not be source.
    /// </summary>
    internal static unsafe void Mesh_ExtractPart(IMesh* target, IMesh* source, int ignoreTheseFeatureLabels, int restrictToTheseFeatureLabels,
        int restrictToTheseVertexLabels, [MarshalAs(UnmanagedType.U1)] bool restrictByTriangleLabels, int triangleLabelFilterAND, int restrictToTheseTriangleLabels)
    {
        if (target == null || source == null || target == source)
        {
            return;
        }
        IMesh* part = IMesh.Create();
        part->CopyInto(source, null, true, ignoreTheseFeatureLabels, restrictToTheseFeatureLabels);
        if (restrictToTheseVertexLabels != 0)
        {
            IMesh* narrower = IMesh.Create();
            narrower->CopyInto(part, null, true, 0, restrictToTheseVertexLabels);
            IMesh.Delete(part);
            part = narrower;
        }
        if (restrictByTriangleLabels)
        {
            target->Clear();
            for (int i = 0; i < part->GetVertexCount(); i++)
            {
                CVertex* s = part->GetVertex(i);
                CVertex* v = target->AddVertex(s->GetPosition());
                v->SetColor(s->GetColor());
                v->SetFeatureLabel(s->GetFeatureLabel());
                v->SetNumber(s->GetNumber());
                v->SetDeformationWeight(s->GetDeformationWeight());
                v->SetSurfaceType(s->GetSurfaceType());
            }
            for (int t = 0; t < part->GetTriangleCount(); t++)
            {
                CTriangle* tri = part->GetTriangle(t);
                int label = tri->GetVertex(0)->GetFeatureLabel() & tri->GetVertex(1)->GetFeatureLabel() & tri->GetVertex(2)->GetFeatureLabel();
                if ((label & triangleLabelFilterAND) == triangleLabelFilterAND
                    && (restrictToTheseTriangleLabels == 0 || (label & restrictToTheseTriangleLabels) != 0))
                {
                    target->AddTriangle(target->GetVertex(tri->GetVertex(0)->GetIndex()), target->GetVertex(tri->GetVertex(1)->GetIndex()),
                        target->GetVertex(tri->GetVertex(2)->GetIndex()));
                }
            }
        }
        else
        {
            target->TakeContentFrom(part);
        }
        IMesh.Delete(part);
        NativeModule.CopyIsConfidentialActivatedFlags(target, source);
    }
}
