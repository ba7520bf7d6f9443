/*
 * Builds a Categories table whose single field is a vector of Category table offsets, finished
 * under the "cats" tag. Each Category is built and ended first, and then CreateCategoryDataVector
 * collects their offsets before CreateCategories is called.
 */
namespace FBOutput
{

using global::Google.FlatBuffers;

public struct Categories : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static bool CategoriesBufferHasIdentifier(ByteBuffer _bb) { return Table.__has_identifier(_bb, "cats"); }
  public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
  public Categories __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  public static Offset<Categories> CreateCategories(FlatBufferBuilder builder,
      VectorOffset categoryDataOffset = default(VectorOffset)) {
    builder.StartTable(1);
    builder.AddOffset(0, categoryDataOffset.Value, 0);
    return new Offset<Categories>(builder.EndTable());
  }

  /// <summary>
  /// Offsets are added in reverse, so data[0] becomes element 0 in the finished vector.
  /// </summary>
  public static VectorOffset CreateCategoryDataVector(FlatBufferBuilder builder, Offset<Category>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static void FinishCategoriesBuffer(FlatBufferBuilder builder, Offset<Categories> offset) { builder.Finish(offset.Value, "cats"); }
}


}
