/*
 * Links native structures to .NET objects and gives raw-memory helpers for vectors, checked
 * iterators, allocators and list nodes. ILogger and CpProvider references live in GCHandles, and
 * each handle's value sits in the first 4 bytes of a native handle struct. Every vector helper
 * uses one layout: an allocator object at byte offset 8, then the first-element, last-used and
 * end-of-storage pointers at offsets 12, 16 and 20. Counts are pointer differences divided by the
 * element size. Reserve* fills the three pointers and Clear* destroys the used range, frees the
 * block and zeros them; checked iterators keep their current pointer at offset 4 and test it
 * against the container's offset 16 before use.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Torravan.Platform.Commons.Logging;
using Torravan.Sip.Endpoint.Provider.CP;

internal partial class Module1
{
	/// <summary>
	/// Allocates a fresh GCHandle for _ptr and writes it into handle, so it is meant for a handle
	/// that holds no GCHandle yet; any value already in the slot is overwritten without being
	/// freed.
	/// </summary>
	internal unsafe static msclr.LoggerHandle* InitLoggerHandle(msclr.LoggerHandle* handle, ILogger _ptr)
	{
		Module1.AllocLoggerHandle((LoggerGCHandle*)(void*)handle, _ptr);
		return handle;
	}

	internal unsafe static msclr.LoggerHandle* AssignLoggerHandle(msclr.LoggerHandle* handle, ILogger _right)
	{
		// Forwards to CopyLoggerHandle and hands back the same handle, so calls can be chained
		// like an assignment.
		return Module1.CopyLoggerHandle(handle, _right);
	}

	internal unsafe static ILogger GetLogger(msclr.LoggerHandle* handle)
	{
		// Casts the GCHandle target back to ILogger; once TakeLogger has cleared the target, this
		// returns null.
		return (ILogger)Module1.ReadLoggerHandle((LoggerGCHandle*)(void*)handle);
	}

	internal unsafe static ILogger TakeLogger(msclr.LoggerHandle* handle)
	{
		ILogger ilogger = null;
		ilogger = (ILogger)Module1.ReadLoggerHandle((LoggerGCHandle*)(void*)handle);
		// The logger is read before the target is set to null, so the caller receives the
		// reference while the handle empties. The GCHandle itself stays allocated, so HasLogger
		// then reports false but FreeLoggerHandle is still needed to release the slot.
		Module1.SetLoggerTarget((LoggerGCHandle*)(void*)handle, null);
		return ilogger;
	}

	internal unsafe static CpEndpointLogger* GetEndpointLogger(boost.fm* holder)
	{
		// Treats the first 4-byte word of holder as the address of the CpEndpointLogger; the value
		// is not checked for zero.
		return (CpEndpointLogger*)(*(int*)(void*)holder);
	}

	internal unsafe static std.PageVector* ResetPageVector(std.PageVector* iterator)
	{
		// Resets the iterator base and zeros the element pointer at offset 4, leaving the iterator
		// detached and pointing at no element.
		Module1.ClearPageBuffer((std.PageIterator*)(void*)iterator);
		return iterator;
	}

	internal unsafe static cpsi.ImageSize* GetPageFirst(std.PageVector* iterator)
	{
		// Returns the raw ImageSize pointer the iterator currently holds, read through
		// GetPagePointer.
		return Module1.GetPageBegin(iterator);
	}

	internal unsafe static std.PageVector* AdvancePageIterator(std.PageVector* iterator)
	{
		// Moves forward by one 8-byte ImageSize element, after the container and range checks in
		// IncrementPageIterator.
		Module1.IncrementPageIterator((std.PageIterator*)(void*)iterator);
		return iterator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool PageIteratorNotEquals(std.PageIterator* iterator, std.PageIterator* _Right)
	{
		// The equality test runs the container checks first, so a detached or mismatched pair is
		// reported as an invalid parameter even when only inequality is asked for.
		bool flag = Module1.PageIteratorEquals(iterator, _Right);
		return !flag;
	}

	internal unsafe static msclr.ProviderHandle* InitProviderHandle(msclr.ProviderHandle* handle, CpProvider _ptr)
	{
		// Same pattern as InitLoggerHandle: a new GCHandle keeps the CpProvider reachable until
		// FreeProviderHandle releases it.
		Module1.AllocProviderHandle((ProviderGCHandle*)(void*)handle, _ptr);
		return handle;
	}

	internal unsafe static CpProvider GetProvider(msclr.ProviderHandle* handle)
	{
		return (CpProvider)Module1.ReadProviderHandle((ProviderGCHandle*)(void*)handle);
	}

	internal unsafe static CpProvider TakeProvider(msclr.ProviderHandle* handle)
	{
		CpProvider cpProvider = null;
		cpProvider = (CpProvider)Module1.ReadProviderHandle((ProviderGCHandle*)(void*)handle);
		// As with TakeLogger, the provider is read first and then the target is nulled, while the
		// GCHandle itself remains allocated.
		Module1.SetProviderTarget((ProviderGCHandle*)(void*)handle, null);
		return cpProvider;
	}

	internal unsafe static void ReleaseKh(std.kh* value)
	{
		Module1.ReleaseLq((std.lq*)(void*)value);
	}

	internal unsafe static void ReleaseKi(std.ki* value)
	{
		Module1.ReleaseKy((std.ky*)(void*)value);
	}

	internal unsafe static void ReleaseKm(std.km* value)
	{
		Module1.ReleaseLs((std.ls*)(void*)value);
	}

	internal unsafe static void ReleaseKq(std.kq* value)
	{
		Module1.ReleaseLt((std.lt*)(void*)value);
	}

	internal unsafe static void ReleaseKr(std.kr* value)
	{
		// Reinterprets the storage as an account list head and destroys it; the other Release
		// methods forward the same way to the destructor for their layout.
		Module1.DestroyAccountListHead((std.AccountListHead*)(void*)value);
	}

	internal unsafe static void ReleaseKv(std.kv* value)
	{
		Module1.ReleaseLu((std.lu*)(void*)value);
	}

	internal unsafe static void ReleaseKw(std.kw* value)
	{
		Module1.DestroyCallListHead((std.CallListHead*)(void*)value);
	}

	internal unsafe static void ReleaseKx(std.kx* value)
	{
		Module1.ReleaseLv((std.lv*)(void*)value);
	}

	internal unsafe static void ReleaseKy(std.ky* value)
	{
		Module1.ReleaseLr((std.lr*)(void*)value);
	}

	internal unsafe static void ReleaseOptional(boost.optional_detail.ld* optional)
	{
		Module1.DestroyOptional(optional);
	}

	internal unsafe static std.ji* InitJi(std.ji* allocator)
	{
		// These allocators carry no state, so construction only returns the same pointer, and the
		// copy overload ignores other.
		return allocator;
	}

	internal unsafe static std.ji* InitJi(std.ji* allocator, std.ji* other)
	{
		return allocator;
	}

	internal unsafe static void VisitGm(boost.VideoSourceHandle*** value)
	{
	}

	internal unsafe static void VisitGs(boost.CodecHolder*** value)
	{
	}

	internal unsafe static std.jn* InitJn(std.jn* allocator)
	{
		return allocator;
	}

	internal unsafe static std.jn* InitJn(std.jn* allocator, std.jn* other)
	{
		return allocator;
	}

	internal unsafe static std.js* InitJs(std.js* allocator)
	{
		return allocator;
	}

	internal unsafe static std.js* InitJs(std.js* allocator, std.js* other)
	{
		return allocator;
	}

	internal unsafe static void FreeJsBuffer(std.js* allocator, boost.AccountHandle* _Ptr, uint count)
	{
		// The count is ignored; the whole block is released by a single delete of _Ptr.
		Module1.delete(_Ptr);
	}

	internal unsafe static void VisitGp(boost.AccountHandle*** value)
	{
	}

	internal unsafe static void VisitFz(boost.CallHandle*** value)
	{
	}

	internal unsafe static std.jx* InitJx(std.jx* allocator)
	{
		return allocator;
	}

	internal unsafe static std.jx* InitJx(std.jx* allocator, std.jx* other)
	{
		return allocator;
	}

	internal unsafe static std.kc* InitKc(std.kc* allocator)
	{
		return allocator;
	}

	internal unsafe static std.kc* InitKc(std.kc* allocator, std.kc* other)
	{
		return allocator;
	}

	internal unsafe static void VisitGe(boost.ge*** value)
	{
	}

	internal unsafe static void MoveSharedPair(boost.ge* target, boost.ge* other)
	{
		// Swaps the raw pointer at offset 0 first, then the shared_count at offset 4. After the
		// call target holds other's former pointer and count and other holds target's, with no
		// reference counts changed.
		Module1.SwapTimers((cpsi.Timer**)(void*)target, (cpsi.Timer**)(void*)other);
		Module1.SwapSharedCounts((boost.detail.shared_count*)((byte*)target + 4), (boost.detail.shared_count*)((byte*)other + 4));
	}

	internal unsafe static void ClearIrVector(std.ir* vector)
	{
		// A null first pointer means no block was ever allocated, so destroying and freeing are
		// skipped, but all three pointers are still zeroed afterward.
		if (*(int*)((byte*)vector + 12) != 0)
		{
			Module1.DestroyIrRange(vector, (boost.io.detail.mz*)(*(int*)((byte*)vector + 12)), (boost.io.detail.mz*)(*(int*)((byte*)vector + 16)));
			// Elements are 100 bytes, so the freed count is (end - first) / 100: a 300-byte span
			// passes 3. It uses end-of-storage rather than last-used, so it covers the whole
			// allocation.
			Module1.FreeNaBuffer((std.na*)((byte*)vector + 8), (boost.io.detail.mz*)(*(int*)((byte*)vector + 12)), (uint)((*(int*)((byte*)vector + 20) - *(int*)((byte*)vector + 12)) / 100));
		}
		*(int*)((byte*)vector + 12) = 0;
		*(int*)((byte*)vector + 16) = 0;
		*(int*)((byte*)vector + 20) = 0;
	}

	internal unsafe static uint GetIuSize(std.iu* vector)
	{
		// Reads a stored element count at offset 28 directly instead of subtracting pointers.
		return (uint)(*(int*)((byte*)vector + 28));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IuIsEmpty(std.iu* vector)
	{
		// Uses the same offset-28 field as GetIuSize, so a zero count means empty.
		return *(int*)((byte*)vector + 28) == 0;
	}

	internal unsafe static void VisitGd(boost.gd*** value)
	{
	}

	internal unsafe static void VisitGj(boost.gj*** value)
	{
	}

	internal unsafe static uint GetIvSize(std.iv* vector)
	{
		// A null first pointer means no storage, and the result is 0.
		if (*(int*)((byte*)vector + 12) == 0)
		{
			return 0u;
		}
		// This is capacity, not count: (end - first) >> 3 with 8-byte elements, so a 64-byte span
		// gives 8.
		return (uint)(*(int*)((byte*)vector + 20) - *(int*)((byte*)vector + 12) >> 3);
	}

	internal unsafe static uint GetIvCount(std.iv* vector)
	{
		// Counts constructed elements as (last - first) >> 3. There is no null test, but a cleared
		// vector has every pointer at zero and still gives 0.
		return (uint)(*(int*)((byte*)vector + 16) - *(int*)((byte*)vector + 12) >> 3);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReserveIv(std.iv* vector, uint _Capacity)
	{
		*(int*)((byte*)vector + 12) = 0;
		*(int*)((byte*)vector + 16) = 0;
		*(int*)((byte*)vector + 20) = 0;
		// The pointers were zeroed first, so a zero capacity or an oversize request leaves the
		// vector empty with no storage.
		if (_Capacity != 0u)
		{
			// Requests above GetMaxSizeIv go to ReportIvTooLong instead of allocating. Otherwise
			// last is set equal to first because nothing is constructed yet, and end is first plus
			// 8 bytes per element, so a capacity of 4 puts end 32 bytes past first.
			if (Module1.GetMaxSizeIv(vector) < _Capacity)
			{
				Module1.ReportIvTooLong();
			}
			else
			{
				*(int*)((byte*)vector + 12) = (int)Module1.AllocateGdBlock((std.kj*)((byte*)vector + 8), _Capacity);
				*(int*)((byte*)vector + 16) = *(int*)((byte*)vector + 12);
				*(int*)((byte*)vector + 20) = *(int*)((byte*)vector + 12) + (int)_Capacity * 8;
			}
		}
		// The result depends only on whether _Capacity was nonzero.
		return _Capacity != 0u;
	}

	internal unsafe static void DestroyIvRange(std.iv* vector, boost.gd* _First, boost.gd* _Last)
	{
		// Destruction goes through the allocator embedded at offset 8 of the vector.
		Module1.DestroyGdRange(_First, _Last, (std.kj*)((byte*)vector + 8));
	}

	internal unsafe static void ClearIv(std.iv* vector)
	{
		if (*(int*)((byte*)vector + 12) != 0)
		{
			// Only the constructed range, first to last, is destroyed; the rest of the block
			// beyond last holds no objects.
			Module1.DestroyIvRange(vector, (boost.gd*)(*(int*)((byte*)vector + 12)), (boost.gd*)(*(int*)((byte*)vector + 16)));
			// The full capacity, (end - first) >> 3, is handed to FreeGdBlock with the block's
			// start address.
			Module1.FreeGdBlock((std.kj*)((byte*)vector + 8), (boost.gd*)(*(int*)((byte*)vector + 12)), (uint)(*(int*)((byte*)vector + 20) - *(int*)((byte*)vector + 12) >> 3));
		}
		*(int*)((byte*)vector + 12) = 0;
		*(int*)((byte*)vector + 16) = 0;
		*(int*)((byte*)vector + 20) = 0;
	}

	internal unsafe static boost.gd* FillIvValues(std.iv* vector, boost.gd* _Ptr, uint _Count, boost.gd* _Val)
	{
		// Constructs _Count copies of _Val starting at _Ptr, using the vector's allocator.
		Module1.FillGdValues(_Ptr, _Count, _Val, (std.kj*)((byte*)vector + 8));
		// Returns the address just past the filled elements: for _Count 3 that is 24 bytes beyond
		// _Ptr.
		return (boost.gd*)((byte*)_Ptr + (int)(_Count * 8u));
	}

	internal unsafe static std.kj* InitKj(std.kj* allocator)
	{
		return allocator;
	}

	internal unsafe static std.kj* InitKj(std.kj* allocator, std.kj* other)
	{
		return allocator;
	}

	internal unsafe static void VisitHj(boost.hj*** value)
	{
	}

	internal unsafe static uint GetGkSize(std.gk* vector)
	{
		if (*(int*)((byte*)vector + 12) == 0)
		{
			return 0u;
		}
		// Elements here are 28 bytes, so an 84-byte span between first and end gives a capacity of
		// 3.
		return (uint)((*(int*)((byte*)vector + 20) - *(int*)((byte*)vector + 12)) / 28);
	}

	internal unsafe static std.fo* GetGkBegin(std.gk* vector, std.fo* iterator)
	{
		// Builds a checked iterator at the first element and ties it to this vector, so later
		// checks can compare against its last-used pointer.
		Module1.InitCtIterator(iterator, (std.FixedBlock*)(*(int*)((byte*)vector + 12)), (std._Container_base_aux*)vector);
		return iterator;
	}

	internal unsafe static std.fo* GetGkEnd(std.gk* vector, std.fo* iterator)
	{
		// The end iterator wraps the last-used pointer, which is one past the last constructed
		// element.
		Module1.InitCtIterator(iterator, (std.FixedBlock*)(*(int*)((byte*)vector + 16)), (std._Container_base_aux*)vector);
		return iterator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReserveGk(std.gk* vector, uint _Capacity)
	{
		*(int*)((byte*)vector + 12) = 0;
		*(int*)((byte*)vector + 16) = 0;
		*(int*)((byte*)vector + 20) = 0;
		if (_Capacity != 0u)
		{
			// Same reserve sequence as ReserveIv but with 28-byte elements: a capacity of 2 puts
			// end 56 bytes past first.
			if (Module1.GetMaxSizeGk(vector) < _Capacity)
			{
				Module1.ReportGkTooLong();
			}
			else
			{
				*(int*)((byte*)vector + 12) = (int)Module1.AllocateCtBlock((std.kn*)((byte*)vector + 8), _Capacity);
				*(int*)((byte*)vector + 16) = *(int*)((byte*)vector + 12);
				*(int*)((byte*)vector + 20) = *(int*)((byte*)vector + 12) + (int)_Capacity * 28;
			}
		}
		return _Capacity != 0u;
	}

	internal unsafe static void DestroyGkRange(std.gk* vector, std.FixedBlock* _First, std.FixedBlock* _Last)
	{
		Module1.DestroyCtRange(_First, _Last, (std.kn*)((byte*)vector + 8));
	}

	internal unsafe static void ClearGk(std.gk* vector)
	{
		if (*(int*)((byte*)vector + 12) != 0)
		{
			Module1.DestroyGkRange(vector, (std.FixedBlock*)(*(int*)((byte*)vector + 12)), (std.FixedBlock*)(*(int*)((byte*)vector + 16)));
			// The capacity freed is (end - first) / 28, matching the 28-byte stride used in
			// ReserveGk and AdvanceFo.
			Module1.FreeKnBuffer((std.kn*)((byte*)vector + 8), (std.FixedBlock*)(*(int*)((byte*)vector + 12)), (uint)((*(int*)((byte*)vector + 20) - *(int*)((byte*)vector + 12)) / 28));
		}
		*(int*)((byte*)vector + 12) = 0;
		*(int*)((byte*)vector + 16) = 0;
		*(int*)((byte*)vector + 20) = 0;
	}

	internal unsafe static std.kn* InitKn(std.kn* allocator)
	{
		return allocator;
	}

	internal unsafe static std.kn* InitKn(std.kn* allocator, std.kn* other)
	{
		return allocator;
	}

	internal unsafe static void FreeKnBuffer(std.kn* allocator, std.FixedBlock* _Ptr, uint count)
	{
		// The count is ignored; the block goes back through a single delete.
		Module1.delete(_Ptr);
	}

	internal unsafe static uint GetIyCount(std.iy* vector)
	{
		if (*(int*)((byte*)vector + 12) == 0)
		{
			return 0u;
		}
		// Returns capacity in 8-byte slots, or 0 when no block is allocated.
		return (uint)(*(int*)((byte*)vector + 20) - *(int*)((byte*)vector + 12) >> 3);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReserveIy(std.iy* vector, uint _Capacity)
	{
		*(int*)((byte*)vector + 12) = 0;
		*(int*)((byte*)vector + 16) = 0;
		*(int*)((byte*)vector + 20) = 0;
		if (_Capacity != 0u)
		{
			// Storage comes from AllocGpBuffer through the js allocator embedded at offset 8, with
			// 8 bytes reserved per AccountHandle.
			if (Module1.GetMaxSizeIy(vector) < _Capacity)
			{
				Module1.ReportIyTooLong();
			}
			else
			{
				*(int*)((byte*)vector + 12) = (int)Module1.AllocGpBuffer((std.js*)((byte*)vector + 8), _Capacity);
				*(int*)((byte*)vector + 16) = *(int*)((byte*)vector + 12);
				*(int*)((byte*)vector + 20) = *(int*)((byte*)vector + 12) + (int)_Capacity * 8;
			}
		}
		return _Capacity != 0u;
	}

	internal unsafe static void DestroyIyRange(std.iy* vector, boost.AccountHandle* _First, boost.AccountHandle* _Last)
	{
		Module1.DestroyGpRange(_First, _Last, (std.js*)((byte*)vector + 8));
	}

	internal unsafe static void ClearIy(std.iy* vector)
	{
		if (*(int*)((byte*)vector + 12) != 0)
		{
			Module1.DestroyIyRange(vector, (boost.AccountHandle*)(*(int*)((byte*)vector + 12)), (boost.AccountHandle*)(*(int*)((byte*)vector + 16)));
			// FreeJsBuffer receives the capacity but ignores it and deletes the block.
			Module1.FreeJsBuffer((std.js*)((byte*)vector + 8), (boost.AccountHandle*)(*(int*)((byte*)vector + 12)), (uint)(*(int*)((byte*)vector + 20) - *(int*)((byte*)vector + 12) >> 3));
		}
		*(int*)((byte*)vector + 12) = 0;
		*(int*)((byte*)vector + 16) = 0;
		*(int*)((byte*)vector + 20) = 0;
	}

	internal unsafe static uint GetGlCount(std.gl* vector)
	{
		if (*(int*)((byte*)vector + 12) == 0)
		{
			return 0u;
		}
		// Capacity in 8-byte ImageSize slots, 0 if the vector has no block.
		return (uint)(*(int*)((byte*)vector + 20) - *(int*)((byte*)vector + 12) >> 3);
	}

	internal unsafe static std.PageIterator* GetGlBegin(std.gl* vector, std.PageIterator* iterator)
	{
		// The begin iterator wraps the first pointer and attaches this vector as its container.
		Module1.InitImageSizeIterator(iterator, (cpsi.ImageSize*)(*(int*)((byte*)vector + 12)), (std._Container_base_aux*)vector);
		return iterator;
	}

	internal unsafe static std.PageIterator* GetGlEnd(std.gl* vector, std.PageIterator* iterator)
	{
		// The end iterator wraps the last-used pointer at offset 16.
		Module1.InitImageSizeIterator(iterator, (cpsi.ImageSize*)(*(int*)((byte*)vector + 16)), (std._Container_base_aux*)vector);
		return iterator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReserveGl(std.gl* vector, uint _Capacity)
	{
		*(int*)((byte*)vector + 12) = 0;
		*(int*)((byte*)vector + 16) = 0;
		*(int*)((byte*)vector + 20) = 0;
		if (_Capacity != 0u)
		{
			// Over-limit requests are passed to ReportGlTooLong; in range, the block holds 8 bytes
			// per ImageSize.
			if (Module1.GetMaxSizeGl(vector) < _Capacity)
			{
				Module1.ReportGlTooLong();
			}
			else
			{
				*(int*)((byte*)vector + 12) = (int)Module1.AllocateImageSizeBlock((std.ks*)((byte*)vector + 8), _Capacity);
				*(int*)((byte*)vector + 16) = *(int*)((byte*)vector + 12);
				*(int*)((byte*)vector + 20) = *(int*)((byte*)vector + 12) + (int)_Capacity * 8;
			}
		}
		return _Capacity != 0u;
	}

	internal unsafe static void DestroyGlRange(std.gl* vector, cpsi.ImageSize* _First, cpsi.ImageSize* _Last)
	{
		Module1.DestroyImageSizeRange(_First, _Last, (std.ks*)((byte*)vector + 8));
	}

	internal unsafe static void ClearGl(std.gl* vector)
	{
		if (*(int*)((byte*)vector + 12) != 0)
		{
			Module1.DestroyGlRange(vector, (cpsi.ImageSize*)(*(int*)((byte*)vector + 12)), (cpsi.ImageSize*)(*(int*)((byte*)vector + 16)));
			// Frees the full capacity, (end - first) >> 3, after the constructed range is
			// destroyed.
			Module1.FreeKsBuffer((std.ks*)((byte*)vector + 8), (cpsi.ImageSize*)(*(int*)((byte*)vector + 12)), (uint)(*(int*)((byte*)vector + 20) - *(int*)((byte*)vector + 12) >> 3));
		}
		*(int*)((byte*)vector + 12) = 0;
		*(int*)((byte*)vector + 16) = 0;
		*(int*)((byte*)vector + 20) = 0;
	}

	internal unsafe static std.ks* InitKs(std.ks* allocator)
	{
		return allocator;
	}

	internal unsafe static std.ks* InitKs(std.ks* allocator, std.ks* other)
	{
		return allocator;
	}

	internal unsafe static void FreeKsBuffer(std.ks* allocator, cpsi.ImageSize* _Ptr, uint count)
	{
		Module1.delete(_Ptr);
	}

	internal unsafe static void VisitHa(boost.ha*** value)
	{
	}

	internal unsafe static void VisitHm(boost.hm*** value)
	{
	}

	internal unsafe static void VisitHn(boost.hn*** value)
	{
	}

	internal unsafe static void ClearJa(std.ja* vector)
	{
		if (*(int*)((byte*)vector + 12) != 0)
		{
			// The constructed range first to last is passed to AssignFzRange before the storage is
			// returned through FreeJxBuffer.
			Module1.AssignFzRange(vector, (boost.CallHandle*)(*(int*)((byte*)vector + 12)), (boost.CallHandle*)(*(int*)((byte*)vector + 16)));
			Module1.FreeJxBuffer((std.jx*)((byte*)vector + 8), (boost.CallHandle*)(*(int*)((byte*)vector + 12)), (uint)(*(int*)((byte*)vector + 20) - *(int*)((byte*)vector + 12) >> 3));
		}
		*(int*)((byte*)vector + 12) = 0;
		*(int*)((byte*)vector + 16) = 0;
		*(int*)((byte*)vector + 20) = 0;
	}

	internal unsafe static std.ix* InitFoFromPtr(std.ix* iterator, std.FixedBlock* _Ptr, std._Container_base_aux* _Pvector)
	{
		// Initializes ix storage with the fo iterator routine, so the two iterator types share one
		// layout.
		Module1.InitCtIterator((std.fo*)(void*)iterator, _Ptr, _Pvector);
		return iterator;
	}

	internal unsafe static std.fo* ResetFoVector(std.fo* iterator)
	{
		// Resets the iterator base and then zeros the current pointer at offset 4.
		Module1.ClearMd((std.md*)(void*)iterator);
		*(int*)((byte*)iterator + 4) = 0;
		return iterator;
	}

	internal unsafe static std.FixedBlock* GetFoCurrent(std.fo* iterator)
	{
		// An iterator with no container cannot be checked, so it is reported as an invalid
		// parameter.
		if (!Module1.IteratorHasContainer((std._Iterator_base_aux*)(void*)iterator))
		{
			Module1._invalid_parameter_noinfo();
		}
		// The current pointer at offset 4 is compared unsigned against the container's last-used
		// pointer at offset 16. A pointer at or past that end is an invalid parameter, so an end
		// iterator cannot be dereferenced.
		if ((uint)(*(int*)((byte*)iterator + 4)) >= (uint)(*(int*)((byte*)Module1.GetIteratorContainer((std._Iterator_base_aux*)(void*)iterator) + 16)))
		{
			Module1._invalid_parameter_noinfo();
		}
		return (std.FixedBlock*)(*(int*)((byte*)iterator + 4));
	}

	internal unsafe static std.fo* AdvanceFo(std.fo* iterator)
	{
		if (!Module1.IteratorHasContainer((std._Iterator_base_aux*)(void*)iterator))
		{
			Module1._invalid_parameter_noinfo();
		}
		if ((uint)(*(int*)((byte*)iterator + 4)) >= (uint)(*(int*)((byte*)Module1.GetIteratorContainer((std._Iterator_base_aux*)(void*)iterator) + 16)))
		{
			Module1._invalid_parameter_noinfo();
		}
		*(int*)((byte*)iterator + 4) += 28;
		return iterator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool FoIteratorEquals(std.fo* iterator, std.fo* _Right)
	{
		if (!Module1.IteratorHasContainer((std._Iterator_base_aux*)(void*)iterator) || !Module1.IteratorBaseEquals((std._Iterator_base_aux*)(void*)iterator, (std._Iterator_base_aux*)(void*)_Right))
		{
			Module1._invalid_parameter_noinfo();
		}
		// Both iterators have been checked to belong to the same container, so comparing their
		// offset-4 pointers compares positions.
		return *(int*)((byte*)iterator + 4) == *(int*)((byte*)_Right + 4);
	}

	internal unsafe static std.iw* InitFnFromPtr(std.iw* iterator, boost.gd* _Ptr, std._Container_base_aux* _Pvector)
	{
		Module1.InitGdIterator((std.fn*)(void*)iterator, _Ptr, _Pvector);
		return iterator;
	}

	internal unsafe static boost.gd* GetFnCurrent(std.fn* iterator)
	{
		if (!Module1.IteratorHasContainer((std._Iterator_base_aux*)(void*)iterator))
		{
			Module1._invalid_parameter_noinfo();
		}
		if ((uint)(*(int*)((byte*)iterator + 4)) >= (uint)(*(int*)((byte*)Module1.GetIteratorContainer((std._Iterator_base_aux*)(void*)iterator) + 16)))
		{
			Module1._invalid_parameter_noinfo();
		}
		// Same two checks as GetFoCurrent; then returns the raw 8-byte element pointer.
		return (boost.gd*)(*(int*)((byte*)iterator + 4));
	}

	internal unsafe static std.fn* AdvanceFn(std.fn* iterator)
	{
		if (!Module1.IteratorHasContainer((std._Iterator_base_aux*)(void*)iterator))
		{
			Module1._invalid_parameter_noinfo();
		}
		if ((uint)(*(int*)((byte*)iterator + 4)) >= (uint)(*(int*)((byte*)Module1.GetIteratorContainer((std._Iterator_base_aux*)(void*)iterator) + 16)))
		{
			Module1._invalid_parameter_noinfo();
		}
		*(int*)((byte*)iterator + 4) += 8;
		return iterator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool FnIteratorEquals(std.fn* iterator, std.fn* _Right)
	{
		if (!Module1.IteratorHasContainer((std._Iterator_base_aux*)(void*)iterator) || !Module1.IteratorBaseEquals((std._Iterator_base_aux*)(void*)iterator, (std._Iterator_base_aux*)(void*)_Right))
		{
			Module1._invalid_parameter_noinfo();
		}
		// Equal only when both share a container and hold the same current pointer.
		return *(int*)((byte*)iterator + 4) == *(int*)((byte*)_Right + 4);
	}

	internal unsafe static void VisitHp(boost.hp*** value)
	{
	}

	internal unsafe static void ClearJb(std.jb* vector)
	{
		if (*(int*)((byte*)vector + 12) != 0)
		{
			Module1.AssignFyRange(vector, (boost.fy*)(*(int*)((byte*)vector + 12)), (boost.fy*)(*(int*)((byte*)vector + 16)));
			// The capacity, (end - first) >> 3, goes back through FreeFyBlock.
			Module1.FreeFyBlock((std.ng*)((byte*)vector + 8), (boost.fy*)(*(int*)((byte*)vector + 12)), (uint)(*(int*)((byte*)vector + 20) - *(int*)((byte*)vector + 12) >> 3));
		}
		*(int*)((byte*)vector + 12) = 0;
		*(int*)((byte*)vector + 16) = 0;
		*(int*)((byte*)vector + 20) = 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool JdIteratorEquals(std.jd* iterator, std.jd* _Right)
	{
		if (!Module1.IteratorHasContainer((std._Iterator_base_aux*)(void*)iterator) || !Module1.IteratorBaseEquals((std._Iterator_base_aux*)(void*)iterator, (std._Iterator_base_aux*)(void*)_Right))
		{
			Module1._invalid_parameter_noinfo();
		}
		// Same container check as the other iterator comparisons, then a pointer comparison at
		// offset 4.
		return *(int*)((byte*)iterator + 4) == *(int*)((byte*)_Right + 4);
	}

	internal unsafe static std.jc* InitJcFromPtr(std.jc* iterator, boost.fy* _Ptr, std._Container_base_aux* _Pvector)
	{
		Module1.InitFyIterator((std.jd*)(void*)iterator, _Ptr, _Pvector);
		return iterator;
	}

	internal unsafe static msclr.LoggerHandle* CopyLoggerHandle(msclr.LoggerHandle* handle, ILogger _right)
	{
		// Forwards to SetLogger and returns handle so assignment-style calls can chain.
		Module1.SetLogger(handle, _right);
		return handle;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HasLogger(msclr.LoggerHandle* handle)
	{
		// True when the GCHandle target is non-null; a handle cleared by TakeLogger reports false.
		return Module1.ReadLoggerHandle((LoggerGCHandle*)(void*)handle) != null;
	}

	internal unsafe static LoggerGCHandle* AllocLoggerHandle(LoggerGCHandle* handle, ILogger t)
	{
		// GCHandle.Alloc with no type argument creates a normal handle that keeps t reachable
		// until Free; its IntPtr value is stored as a 4-byte int in the slot.
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(t);
		*(int*)(void*)handle = (int)intPtr.ToPointer();
		return handle;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeLoggerHandle(LoggerGCHandle* handle)
	{
		IntPtr value = new IntPtr(*(int*)(void*)handle);
		// Converting a zero value back to a GCHandle throws, so the slot must still hold a live
		// handle when this runs.
		GCHandle gchandle = (GCHandle)value;
		// The slot is zeroed after Free so its stale value is not reused.
		gchandle.Free();
		*(int*)(void*)handle = 0;
	}

	[DebuggerStepThrough]
	internal unsafe static LoggerGCHandle* SetLoggerTarget(LoggerGCHandle* handle, ILogger t)
	{
		IntPtr value = new IntPtr(*(int*)(void*)handle);
		GCHandle gchandle = (GCHandle)value;
		// Retargets the existing handle without reallocating; passing null is how TakeLogger
		// empties it.
		gchandle.Target = t;
		return handle;
	}

	internal unsafe static ILogger ReadLoggerHandle(LoggerGCHandle* handle)
	{
		IntPtr value = new IntPtr(*(int*)(void*)handle);
		GCHandle gchandle = (GCHandle)value;
		// The target is cast to ILogger, and a null target passes through as null.
		return (ILogger)gchandle.Target;
	}

	internal unsafe static void VisitFm(boost.fm*** value)
	{
	}

	internal unsafe static std.PageVector* InitPageVector(std.PageVector* vector, cpsi.ImageSize* _Ptr, std._Container_base_aux* _Pvector)
	{
		// Treats PageVector storage as a checked iterator at _Ptr attached to _Pvector.
		Module1.InitImageSizeIterator((std.PageIterator*)(void*)vector, _Ptr, _Pvector);
		return vector;
	}

	internal unsafe static cpsi.ImageSize* GetPageBegin(std.PageVector* vector)
	{
		return Module1.GetPagePointer((std.PageIterator*)(void*)vector);
	}

	internal unsafe static std.PageIterator* ClearPageBuffer(std.PageIterator* iterator)
	{
		Module1.ClearMe((std.me*)(void*)iterator);
		*(int*)((byte*)iterator + 4) = 0;
		return iterator;
	}

	internal unsafe static std.PageIterator* IncrementPageIterator(std.PageIterator* iterator)
	{
		if (!Module1.IteratorHasContainer((std._Iterator_base_aux*)(void*)iterator))
		{
			Module1._invalid_parameter_noinfo();
		}
		// Rejects advancing once the pointer has reached the container's last-used pointer at
		// offset 16.
		if ((uint)(*(int*)((byte*)iterator + 4)) >= (uint)(*(int*)((byte*)Module1.GetIteratorContainer((std._Iterator_base_aux*)(void*)iterator) + 16)))
		{
			Module1._invalid_parameter_noinfo();
		}
		*(int*)((byte*)iterator + 4) += 8;
		return iterator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool PageIteratorEquals(std.PageIterator* iterator, std.PageIterator* _Right)
	{
		if (!Module1.IteratorHasContainer((std._Iterator_base_aux*)(void*)iterator) || !Module1.IteratorBaseEquals((std._Iterator_base_aux*)(void*)iterator, (std._Iterator_base_aux*)(void*)_Right))
		{
			Module1._invalid_parameter_noinfo();
		}
		// Reached only after both iterators are confirmed attached to the same container.
		return *(int*)((byte*)iterator + 4) == *(int*)((byte*)_Right + 4);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HasProvider(msclr.ProviderHandle* handle)
	{
		// True while the provider GCHandle still has a target; TakeProvider makes it false.
		return Module1.ReadProviderHandle((ProviderGCHandle*)(void*)handle) != null;
	}

	internal unsafe static ProviderGCHandle* AllocProviderHandle(ProviderGCHandle* handle, CpProvider t)
	{
		// Same normal GCHandle allocation as AllocLoggerHandle, stored as 4 bytes in the provider
		// slot.
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(t);
		*(int*)(void*)handle = (int)intPtr.ToPointer();
		return handle;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeProviderHandle(ProviderGCHandle* handle)
	{
		IntPtr value = new IntPtr(*(int*)(void*)handle);
		// The slot must hold a live handle; after Free it is set to zero.
		GCHandle gchandle = (GCHandle)value;
		gchandle.Free();
		*(int*)(void*)handle = 0;
	}

	[DebuggerStepThrough]
	internal unsafe static ProviderGCHandle* SetProviderTarget(ProviderGCHandle* handle, CpProvider t)
	{
		IntPtr value = new IntPtr(*(int*)(void*)handle);
		GCHandle gchandle = (GCHandle)value;
		// Sets a new target on the existing handle; TakeProvider uses null here to detach the
		// provider.
		gchandle.Target = t;
		return handle;
	}

	internal unsafe static CpProvider ReadProviderHandle(ProviderGCHandle* handle)
	{
		IntPtr value = new IntPtr(*(int*)(void*)handle);
		GCHandle gchandle = (GCHandle)value;
		return (CpProvider)gchandle.Target;
	}

	internal unsafe static void DisposeLy(std.ly* value)
	{
		Module1.DestroyRi((std.ri*)(void*)value);
	}

	internal unsafe static std.md* ClearMd(std.md* value)
	{
		Module1.ClearMf((std.mf*)(void*)value);
		return value;
	}

	internal unsafe static std.me* ClearMe(std.me* value)
	{
		Module1.ClearMg((std.mg*)(void*)value);
		return value;
	}

	internal unsafe static std.mf* ClearMf(std.mf* value)
	{
		// Both ClearMf and ClearMg reinitialize storage as an iterator base through
		// InitIteratorBase.
		Module1.InitIteratorBase((std._Iterator_base_aux*)(void*)value);
		return value;
	}

	internal unsafe static std.mg* ClearMg(std.mg* value)
	{
		Module1.InitIteratorBase((std._Iterator_base_aux*)(void*)value);
		return value;
	}

	internal unsafe static void DestroyOptional(boost.optional_detail.ld* optional)
	{
		// The first byte is the engaged flag, so only an optional that holds a value has it reset.
		if (*(byte*)optional != 0)
		{
			boost.mpl.fr tag = default(boost.mpl.fr);
			Module1.ResetOptionalLocale(optional, tag);
		}
	}

	internal unsafe static void ClearLf(std.lf* vector)
	{
		if (*(int*)((byte*)vector + 12) != 0)
		{
			// Elements are 4-byte uints, so capacity is (end - first) >> 2: a 40-byte span frees
			// 10 slots.
			Module1.AssignUintRange(vector, (uint*)(*(int*)((byte*)vector + 12)), (uint*)(*(int*)((byte*)vector + 16)));
			Module1.FreeUintBlock((std.nn*)((byte*)vector + 8), (uint*)(*(int*)((byte*)vector + 12)), (uint)(*(int*)((byte*)vector + 20) - *(int*)((byte*)vector + 12) >> 2));
		}
		*(int*)((byte*)vector + 12) = 0;
		*(int*)((byte*)vector + 16) = 0;
		*(int*)((byte*)vector + 20) = 0;
	}

	internal unsafe static std.ListBase._Node* AllocLgNodes(std.ListNodeAllocator* allocator, uint _Count)
	{
		// The allocator argument is ignored; the count goes to BuyLgNodes with 0 as the second
		// argument.
		return Module1.BuyLgNodes(_Count, 0);
	}

	internal unsafe static void ConstructLgNodes(std.NodeListHeadAllocator* allocator, std.ListBase._Node** _Ptr, std.ListBase._Node** _Val)
	{
		// Constructs the node pointer at _Ptr from _Val; the allocator plays no part.
		Module1.ConstructLgNode(_Ptr, _Val);
	}

	internal unsafe static std.DeviceList._Node* AllocLiNodes(std.DeviceListAllocator* allocator, uint _Count)
	{
		return Module1.BuyLiNodes(_Count, 0);
	}

	internal unsafe static void ConstructLiNodes(std.DeviceNodeListHeadAllocator* allocator, std.DeviceList._Node** _Ptr, std.DeviceList._Node** _Val)
	{
		Module1.ConstructLiNode(_Ptr, _Val);
	}

	internal unsafe static boost.AccountHandle* AllocGpBuffer(std.js* allocator, uint _Count)
	{
		// The js allocator is ignored; storage comes from BuyGpBuffer for _Count AccountHandles.
		return Module1.BuyGpBuffer(_Count, 0);
	}

	internal unsafe static std.AccountList._Node* AllocLkNodes(std.AccountListAllocator* allocator, uint _Count)
	{
		return Module1.BuyLkNodes(_Count, 0);
	}

	internal unsafe static void ConstructLkNodes(std.AccountNodeListHeadAllocator* allocator, std.AccountList._Node** _Ptr, std.AccountList._Node** _Val)
	{
		Module1.ConstructLkNode(_Ptr, _Val);
	}

	internal unsafe static void FreeJxBuffer(std.jx* allocator, boost.CallHandle* _Ptr, uint count)
	{
		// The count is ignored and the whole CallHandle block is released with one delete.
		Module1.delete(_Ptr);
	}

	internal unsafe static std.CallList._Node* AllocLmNodes(std.CallListAllocator* allocator, uint _Count)
	{
		return Module1.BuyLmNodes(_Count, 0);
	}

	internal unsafe static void ConstructLmNodes(std.CallNodeListHeadAllocator* allocator, std.CallList._Node** _Ptr, std.CallList._Node** _Val)
	{
		Module1.ConstructLmNode(_Ptr, _Val);
	}

	internal unsafe static std.lo._Node* AllocLoNodes(std.mx* allocator, uint _Count)
	{
		return Module1.BuyLoNodes(_Count, 0);
	}

	internal unsafe static void ConstructLoNodes(std.my* allocator, std.lo._Node** _Ptr, std.lo._Node** _Val)
	{
		Module1.ConstructLoNode(_Ptr, _Val);
	}

	internal unsafe static void DestroyIrRange(std.ir* vector, boost.io.detail.mz* _First, boost.io.detail.mz* _Last)
	{
		Module1.DestroyMzRange(_First, _Last, (std.na*)((byte*)vector + 8));
	}

	internal unsafe static void FreeNaBuffer(std.na* allocator, boost.io.detail.mz* _Ptr, uint count)
	{
		Module1.delete(_Ptr);
	}

	internal unsafe static std.nd* InitNdFromIu(std.iu* vector, std.nd* iterator)
	{
		// Builds the iterator from the value stored at offset 24 of the iu vector, with the vector
		// as its container.
		Module1.InitNdOffset(iterator, (uint)(*(int*)((byte*)vector + 24)), (std._Container_base_aux*)vector);
		return iterator;
	}

	internal unsafe static std.lz* InitLz(std.lz* allocator)
	{
		return allocator;
	}

	internal unsafe static std.lz* InitLz(std.lz* allocator, std.lz* other)
	{
		return allocator;
	}

	internal unsafe static void FreeDtmfBuffer(std.lz* allocator, cpsi.DTMFTone* _Ptr, uint count)
	{
		// DTMFTone buffers are freed whole; the count is ignored.
		Module1.delete(_Ptr);
	}

	internal unsafe static cpsi.DTMFTone* AllocDtmfBuffer(std.lz* allocator, uint _Count)
	{
		// The allocator is ignored; BuyDtmfBuffer receives _Count with 0 as its second argument.
		return Module1.BuyDtmfBuffer(_Count, 0);
	}
}
