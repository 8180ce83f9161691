/*
 * Keyed pool: Preallocate and Use take a factory, and Recycle hands objects back by the same key.
 */
using System;

public interface IObjectPool<T>
{
	void Recycle(T p0, int p1);

	void Recycle(T p0, string p1);

	void Preallocate(string p0, int p1, Func<T> p2);

	void Preallocate(int p0, int p1, Func<T> p2);

	T Use(string p0, Func<T> p1);

	T Use(int p0, Func<T> p1);
}
