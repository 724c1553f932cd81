/*
 * Holds a stack of UIBase objects. Initialize replaces it with an empty stack and always returns
 * true.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Name : UIActiveMgr 
/// Date : 2016-08-22
/// </summary>
public class UIActiveMgr : SingleTon<UIActiveMgr>
{
    public Stack<UIBase> UIActiveStack;

    public bool Initialize()
    {
        UIActiveStack = new Stack<UIBase>();

        return true;
    }
}
