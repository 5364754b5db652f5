internal partial interface ISettingsStore2
{
    EventKindCode GetAccessor();
    void SetInterval(long? value);
    void SetLabel(string value);
    void SetMinimumSize(int? value);
    void SetOpacity(double? value);
    void SetPadding(int? value);
    void SetScale(double? value);
    void SetSpacing(int? value);
    void SetTimeout(long? value);
    void SetVisible(bool value);
    void SetPageCount(int? value);
}
