internal delegate void ChangeHandler();
