/*
 * Event handler delegates typed on the sender, with or without a data argument.
 */
namespace GarsaNo.Events.Delegates
{
    public delegate void TypedEventHandler<in TSender>(
        TSender Sender);

    public delegate void TypedEventHandler<in TSender, in TData>(
        TSender Sender,
        TData Data);
}
