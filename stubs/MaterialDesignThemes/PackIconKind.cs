// Stand-in for PackIconKind of the outside MaterialDesignThemes.Wpf library: only the kinds the
// designer's XAML and code name.
namespace MaterialDesignThemes.Wpf
{
    public enum PackIconKind
    {
        ArrangeBringForward,
        ArrangeSendBackward,
        ContentCopy,
        ContentPaste,
        ContentSave,
        ContentSaveAll,
        Eye,
        EyeOutline,
        FileOutline,
        FolderOpen,
        MagnifyMinus,
        MagnifyPlus,
        MapMarker,
        Play,
        PlusBox,
        Redo,
        RotateRight,
        ServerNetwork,
        ServerNetworkOff,
        Settings,
        ShapePlus,
        Tune,
        Undo
    }
}
