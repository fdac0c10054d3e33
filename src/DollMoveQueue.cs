/*
 * Generic queue of pending move points on top of the non-generic Queue base: count, clear and
 * reads go to an inner Queue<T>, and reads on an empty queue return default(T) instead of
 * throwing.
 */
using System.Collections;
using System.Collections.Generic;

public class DollMoveQueue<T> :Queue 
{
    public  Queue<T> moveQueue //待移动点列表
    {
        get { return this.queue; }
        set { this.queue = value; }
    }
    private Queue<T> queue = new Queue<T>();
    /// <summary>
    /// Pop and Clear leave this untouched, so it can still return an item already removed.
    /// </summary>
    private T lastVal; //用来保存最后一个入队的Euler值
    public override int Count
    {
        get { return this.queue.Count; }
    }
    
    public void Push(T item)    //向队列尾部添加新元素
    {
        this.lastVal = item;
        this.queue.Enqueue(item);
    }

    public T Pop()              //删除首元素
    {
        if (this.queue.Count > 0)
        {
          return  this.queue.Dequeue();
        }

        // For value types, the zero default can't be told apart from a real item, so check IsEmpty
        // first.
        return default(T);
    }
    
    public T Peek()
    {
        if (this.queue.Count > 0)
        {
            return this.queue.Peek();
        }

        return default(T);
    }
    public T LastValue()
    {
        return this.lastVal;
    }
    public bool IsEmpty()
    {
        if (this.queue.Count == 0)
        {
            return true;
        }

        return false;
    }
    public override void Clear()
    {
        this.queue.Clear();
    }
}
