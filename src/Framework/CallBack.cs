/// <summary>The framework's callback delegates.</summary>
public delegate void CallBack();
public delegate void CallBack<T>(T arg);
public delegate void CallBack<T1, T2>(T1 arg1, T2 arg2);
public delegate void EventHandle(params object[] args);
/// <summary>
/// AnimSystem invokes AnimCallBack with the tween's extra parameters, or with the animated object
/// when there are none.
/// </summary>
public delegate void AnimCallBack(params object[] args);
