/*
 * Provides helpers that work on raw native memory laid out at fixed byte offsets: per-element
 * loops that construct, copy, fill or destroy objects over pointer ranges with fixed strides (8,
 * 28 or 100 bytes); checked iterators that are bound to a container and validate their pointer
 * against bounds the container stores at offsets 12 and 16; and a bit iterator that keeps a word
 * pointer at offset 4 and a bit index at offset 8. Every failed check calls
 * _invalid_parameter_noinfo. A flag byte plus storage at offset 4 holds an optional locale, and a
 * format-state record copies that optional through it. Tag-returning helpers supply empty tag
 * values that pick among overloads.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using boost;
using boost.detail;
using boost.io.detail;
using boost.optional_detail;
using std;
using Microsoft.VisualC;

internal partial class Module1
{
    /// <summary>
    /// Passes the address 8 bytes into the container to GetMaxElementCount, which never reads it,
    /// so the result is always that method's constant.
    /// </summary>
    internal static unsafe uint ReadMaxSize(std.ir* container)
    {
        uint maxSize = GetMaxElementCount((std.na*)((nint)container + 8));
        return maxSize;
    }

    /// <summary>
    /// The allocator argument is ignored, and the whole request goes to cwr with the count and a
    /// zero second argument.
    /// </summary>
    internal static unsafe boost.io.detail.mz* AllocateMemoryBlocks(std.na* allocator, uint _Count)
    {
        boost.io.detail.mz* blocks = cwr(_Count, 0);
        return blocks;
    }

    /// <summary>
    /// Hands the field 8 bytes into the map to dkd and returns what dkd reports.
    /// </summary>
    internal static unsafe uint ReadMapLength(std.lf* map)
    {
        uint length = dkd((std.nn*)((nint)map + 8));
        return length;
    }

    /// <summary>
    /// As with AllocateMemoryBlocks, the allocator is unused and the count goes straight to cws.
    /// </summary>
    internal static unsafe uint* AllocateUintBuffer(std.nn* allocator, uint _Count)
    {
        uint* buffer = cws(_Count, 0);
        return buffer;
    }

    /// <summary>
    /// The allocator is never read. The constant is positive, so the first branch is taken and
    /// 42949672 is returned; the floor of 1 applies only if the limit were zero.
    /// </summary>
    internal static unsafe uint GetMaxElementCount(std.na* allocator)
    {
        uint limit = 42949672u;
        uint count;
        if (0u < limit)
        {
            count = limit;
        }
        else
        {
            count = 1u;
        }
        return count;
    }

    internal static unsafe byte ReadFlagByte(boost.gb* state)
    {
        // Reads one raw byte at offset 104 of the state block, with no bounds or null check.
        byte flag = *(byte*)((nint)state + 104);
        return flag;
    }

    /// <summary>
    /// Builds an unchanged-base tag and calls the two-argument overload, which only dereferences
    /// the slot and returns the element pointer stored there.
    /// </summary>
    internal static unsafe boost.gd* UnwrapGdIterator(boost.gd** _It)
    {
        std._Unchanged_checked_iterator_base_type_tag tag = default(std._Unchanged_checked_iterator_base_type_tag);
        return UnwrapGdIterator(_It, tag);
    }

    /// <summary>
    /// Returns the caller's tag pointer untouched; the range arguments only take part in overload
    /// selection.
    /// </summary>
    internal static unsafe std.random_access_iterator_tag* PassThroughGdRandomTag(std.random_access_iterator_tag* tag, boost.gd** first, boost.gd** last)
    {
        return tag;
    }

    /// <summary>
    /// Returns an empty non-scalar tag so that callers choose the per-element destroy and copy
    /// overloads over a bulk memory path.
    /// </summary>
    internal static unsafe std._Nonscalar_ptr_iterator_tag GetGdPtrTag(boost.gd** first, boost.gd** last)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Same unwrap pattern as UnwrapGdIterator, for FixedBlock slots.
    /// </summary>
    internal static unsafe std.FixedBlock* UnwrapCtIterator(std.FixedBlock** _It)
    {
        std._Unchanged_checked_iterator_base_type_tag tag = default(std._Unchanged_checked_iterator_base_type_tag);
        return UnwrapCtIterator(_It, tag);
    }

    internal static unsafe std.random_access_iterator_tag* PassThroughCtRandomTag(std.random_access_iterator_tag* tag, std.FixedBlock** first, std.FixedBlock** last)
    {
        return tag;
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetCtPtrTag(std.FixedBlock** first, std.FixedBlock** last)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe boost.AccountHandle* UnwrapGpIterator(boost.AccountHandle** _It)
    {
        std._Unchanged_checked_iterator_base_type_tag tag = default(std._Unchanged_checked_iterator_base_type_tag);
        return UnwrapGpIterator(_It, tag);
    }

    internal static unsafe std.random_access_iterator_tag* PassThroughGpRandomTag(std.random_access_iterator_tag* tag, boost.AccountHandle** first, boost.AccountHandle** last)
    {
        return tag;
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetGpPtrTag(boost.AccountHandle** first, boost.AccountHandle** last)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Same unwrap pattern, for ImageSize slots.
    /// </summary>
    internal static unsafe cpsi.ImageSize* UnwrapImageSizeIterator(cpsi.ImageSize** _It)
    {
        std._Unchanged_checked_iterator_base_type_tag tag = default(std._Unchanged_checked_iterator_base_type_tag);
        return UnwrapImageSizeIterator(_It, tag);
    }

    internal static unsafe std.random_access_iterator_tag* PassThroughImageSizeRandomTag(std.random_access_iterator_tag* tag, cpsi.ImageSize** first, cpsi.ImageSize** last)
    {
        return tag;
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetImageSizePtrTag(cpsi.ImageSize** first, cpsi.ImageSize** last)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Walks from _First to _Last in 8-byte steps and destroys each element in place. The stride
    /// must equal the element size, or the loop would step past _Last and never stop. An empty
    /// range (first == last) does nothing.
    /// </summary>
    internal static unsafe void DestroyGdRange(boost.gd* _First, boost.gd* _Last, std.kj* _Al, std._Nonscalar_ptr_iterator_tag tag)
    {
        for (; (nint)_First != (nint)_Last; _First = (boost.gd*)((nint)_First + 8))
        {
            DestroyGdElement(_Al, _First);
        }
    }

    /// <summary>
    /// FixedBlock elements are 28 bytes apart, so the range is walked in 28-byte steps; for
    /// example, three elements span 84 bytes.
    /// </summary>
    internal static unsafe void DestroyCtRange(std.FixedBlock* _First, std.FixedBlock* _Last, std.kn* _Al, std._Nonscalar_ptr_iterator_tag tag)
    {
        for (; (nint)_First != (nint)_Last; _First = (std.FixedBlock*)((nint)_First + 28))
        {
            DestroyCtElement(_Al, _First);
        }
    }

    /// <summary>
    /// Destroys AccountHandle elements in 8-byte steps, one call per element.
    /// </summary>
    internal static unsafe void DestroyGpRange(boost.AccountHandle* _First, boost.AccountHandle* _Last, std.js* _Al, std._Nonscalar_ptr_iterator_tag tag)
    {
        for (; (nint)_First != (nint)_Last; _First = (boost.AccountHandle*)((nint)_First + 8))
        {
            DestroyGpElement(_Al, _First);
        }
    }

    /// <summary>
    /// Walks 8-byte ImageSize elements. DestroyImageSizeObject has an empty body, so the loop has
    /// no effect beyond the walk.
    /// </summary>
    internal static unsafe void DestroyImageSizeRange(cpsi.ImageSize* _First, cpsi.ImageSize* _Last, std.ks* _Al, std._Nonscalar_ptr_iterator_tag tag)
    {
        for (; (nint)_First != (nint)_Last; _First = (cpsi.ImageSize*)((nint)_First + 8))
        {
            DestroyImageSizeElement(_Al, _First);
        }
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetMzPtrTag(boost.io.detail.mz** first, boost.io.detail.mz** last)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    /// <summary>
    /// mz elements are 100 bytes each, matching GetElementAt, GetElementCount and InsertMzElements;
    /// for example, _Last - _First = 300 destroys three elements.
    /// </summary>
    internal static unsafe void DestroyMzRange(boost.io.detail.mz* _First, boost.io.detail.mz* _Last, std.na* _Al, std._Nonscalar_ptr_iterator_tag tag)
    {
        for (; (nint)_First != (nint)_Last; _First = (boost.io.detail.mz*)((nint)_First + 100))
        {
            DestroyMzElement(_Al, _First);
        }
    }

    internal static unsafe cpsi.DTMFTone** UnwrapDtmfIterator(cpsi.DTMFTone*** _It)
    {
        std._Unchanged_checked_iterator_base_type_tag tag = default(std._Unchanged_checked_iterator_base_type_tag);
        return UnwrapDtmfIterator(_It, tag);
    }

    /// <summary>
    /// Scalar tag: DTMFTone pointers are plain values, so moves use a bulk byte copy and
    /// destruction is a no-op.
    /// </summary>
    internal static unsafe std._Scalar_ptr_iterator_tag GetDtmfScalarTag(cpsi.DTMFTone*** first, cpsi.DTMFTone*** last)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Pointers here are 4 bytes, so the byte span is shifted right by 2 to get the count; for
    /// example, a 12-byte span gives 3 elements and a destination end of _Dest + 12. memmove_s is
    /// used because source and destination may overlap. An empty range skips the call and returns
    /// _Dest.
    /// </summary>
    internal static unsafe cpsi.DTMFTone** MoveDtmfRange(cpsi.DTMFTone** _First, cpsi.DTMFTone** _Last, cpsi.DTMFTone** _Dest, std.ne* allocator, std._Scalar_ptr_iterator_tag scalarTag, std._Range_checked_iterator_tag checkedTag)
    {
        uint count = (uint)(((nint)_Last - (nint)_First) >> 2);
        cpsi.DTMFTone** destEnd = (cpsi.DTMFTone**)((nint)_Dest + (int)(count * 4u));
        if (count > 0u)
        {
            memmove_s((void*)_Dest, count * 4u, (void*)_First, count * 4u);
        }
        return destEnd;
    }

    /// <summary>
    /// Forwards to dbf with the start, count and value pointer; the allocator and tags only steer
    /// overload choice.
    /// </summary>
    internal static unsafe void FillDtmfRange(cpsi.DTMFTone** _First, uint _Count, cpsi.DTMFTone** _Val, std.ne* allocator, std._Scalar_ptr_iterator_tag scalarTag, std._Range_checked_iterator_tag checkedTag)
    {
        dbf(_First, _Count, _Val);
    }

    /// <summary>
    /// Scalar pointer elements need no per-element teardown, so the body is empty.
    /// </summary>
    internal static unsafe void DestroyDtmfRange(cpsi.DTMFTone** _First, cpsi.DTMFTone** _Last, std.ne* _Al, std._Scalar_ptr_iterator_tag tag)
    {
    }

    /// <summary>
    /// Assigns *_Val into each 8-byte slot through egg. CopyGdRange uses the same call with
    /// (destination, source) order.
    /// </summary>
    internal static unsafe void FillGdRange(boost.gd* _First, boost.gd* _Last, boost.gd* _Val)
    {
        for (; (nint)_First != (nint)_Last; _First = (boost.gd*)((nint)_First + 8))
        {
            egg(_First, _Val);
        }
    }

    /// <summary>
    /// Returns an empty undefined-move tag, which selects the MoveGdRange overload that delegates
    /// to dfa.
    /// </summary>
    internal static unsafe std._Undefined_move_tag GetUndefinedMoveTag(boost.gd** iterator)
    {
        return default(std._Undefined_move_tag);
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetFzPtrTag(boost.CallHandle** first, boost.CallHandle** last)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Same 8-byte destroy walk, applied to CallHandle elements.
    /// </summary>
    internal static unsafe void DestroyFzRange(boost.CallHandle* _First, boost.CallHandle* _Last, std.jx* _Al, std._Nonscalar_ptr_iterator_tag tag)
    {
        for (; (nint)_First != (nint)_Last; _First = (boost.CallHandle*)((nint)_First + 8))
        {
            DestroyFzElement(_Al, _First);
        }
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetFyPtrTag(boost.fy** first, boost.fy** last)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Same 8-byte destroy walk, applied to fy elements.
    /// </summary>
    internal static unsafe void DestroyFyRange(boost.fy* _First, boost.fy* _Last, std.ng* _Al, std._Nonscalar_ptr_iterator_tag tag)
    {
        for (; (nint)_First != (nint)_Last; _First = (boost.fy*)((nint)_First + 8))
        {
            DestroyFyElement(_Al, _First);
        }
    }

    internal static unsafe std._Scalar_ptr_iterator_tag GetUintScalarTag(uint** first, uint** last)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }

    /// <summary>
    /// uint elements need no destruction, so this scalar-tag overload does nothing.
    /// </summary>
    internal static unsafe void DestroyUintRange(uint* _First, uint* _Last, std.nn* _Al, std._Scalar_ptr_iterator_tag tag)
    {
    }

    /// <summary>
    /// Swaps the two stored pointers through a temporary. Passing the same slot twice is detected
    /// and skipped.
    /// </summary>
    internal static unsafe void SwapDtmfFeatureHandles(CpSendDtmfFeature** _Left, CpSendDtmfFeature** _Right)
    {
        if ((nint)_Left != (nint)_Right)
        {
            CpSendDtmfFeature* held = *_Left;
            *_Left = *_Right;
            *_Right = held;
        }
    }

    /// <summary>
    /// Same swap as SwapDtmfFeatureHandles, for CallData slots.
    /// </summary>
    internal static unsafe void SwapCallDataHandles(CallData** _Left, CallData** _Right)
    {
        if ((nint)_Left != (nint)_Right)
        {
            CallData* held = *_Left;
            *_Left = *_Right;
            *_Right = held;
        }
    }

    /// <summary>
    /// The second argument is unused; the first pointer is returned as is.
    /// </summary>
    internal static unsafe std.AllocatorBase* ReturnOcFromOf(std.AllocatorBase* allocator, std.of* other)
    {
        return allocator;
    }

    internal static unsafe std.AllocatorBase* ReturnOcFromNa(std.AllocatorBase* allocator, std.na* other)
    {
        return allocator;
    }

    /// <summary>
    /// Applies can to the optional held 24 bytes into the format state.
    /// </summary>
    internal static unsafe void ResetFormatState(boost.io.detail.oi* state)
    {
        can((boost.hw*)((nint)state + 24));
    }

    /// <summary>
    /// Copies the fixed fields one by one: ints at offsets 0, 4, 12, 16 and 20 and a 2-byte field
    /// at 8. The optional at offset 24 is not copied as raw bytes; it goes through
    /// AssignOptionalLocale so that its contents are rebuilt by construction.
    /// </summary>
    [SpecialName]
    internal static unsafe boost.io.detail.oi* CopyFormatState(boost.io.detail.oi* target, boost.io.detail.oi* source)
    {
        *(int*)target = *(int*)source;
        *(int*)((nint)target + 4) = *(int*)((nint)source + 4);
        *(ushort*)((nint)target + 8) = *(ushort*)((nint)source + 8);
        *(int*)((nint)target + 12) = *(int*)((nint)source + 12);
        *(int*)((nint)target + 16) = *(int*)((nint)source + 16);
        *(int*)((nint)target + 20) = *(int*)((nint)source + 20);
        AssignOptionalLocale((boost.hw*)((nint)target + 24), (boost.hw*)((nint)source + 24));
        return target;
    }

    [SpecialName]
    internal static unsafe boost.hw* AssignOptionalLocale(boost.hw* target, boost.hw* rhs)
    {
        AssignOptionalValue((boost.optional_detail.ld*)target, (boost.optional_detail.ld*)rhs);
        return target;
    }

    internal static unsafe uint ReadFieldAtOffset8(std.hx* source)
    {
        // Reads offset 8 as a signed int and reinterprets it as uint, so a negative stored value
        // becomes a large count.
        uint value = (uint)(*(int*)((nint)source + 8));
        return value;
    }

    internal static unsafe void DestroyGpElement(std.js* allocator, boost.AccountHandle* _Ptr)
    {
        DestroyGpObject(_Ptr);
    }

    internal static unsafe void DestroyFzElement(std.jx* allocator, boost.CallHandle* _Ptr)
    {
        DestroyFzObject(_Ptr);
    }

    /// <summary>
    /// A first int of -4 skips both checks. Otherwise both iterators must be valid and equal by
    /// SecureIteratorEquals. The result is the byte distance between the pointers at offset 4,
    /// shifted right by 1 for 2-byte elements; for example, a 10-byte gap gives 5.
    /// </summary>
    internal static unsafe int ComputeIteratorDifference(std.SecureIteratorHandle* left, std.SecureIteratorHandle* _Right)
    {
        if (*(int*)left != -4)
        {
            if (!IsSecureIteratorValid((std._Iterator_base_secure*)left) || !SecureIteratorEquals((std._Iterator_base_secure*)left, (std._Iterator_base_secure*)_Right))
            {
                _invalid_parameter_noinfo();
            }
        }
        int difference = (*(int*)((nint)left + 4) - *(int*)((nint)_Right + 4)) >> 1;
        return difference;
    }

    /// <summary>
    /// Rejects _Pos at or above GetBlockCount. The address is the base pointer at offset 12 plus
    /// _Pos * 100; for example, _Pos 3 yields base + 300.
    /// </summary>
    internal static unsafe boost.io.detail.mz* GetElementAt(std.ir* vector, uint _Pos)
    {
        if (_Pos >= GetBlockCount(vector))
        {
            _invalid_parameter_noinfo();
        }
        boost.io.detail.mz* element = (boost.io.detail.mz*)(*(int*)((nint)vector + 12) + (int)(_Pos * 100u));
        return element;
    }

    internal static unsafe void DestroyMzElement(std.na* allocator, boost.io.detail.mz* _Ptr)
    {
        DestroyMzObject(_Ptr);
    }

    internal static unsafe void ConstructGdElement(std.kj* allocator, boost.gd* _Ptr, boost.gd* _Val)
    {
        dbm(_Ptr, _Val);
    }

    internal static unsafe void DestroyGdElement(std.kj* allocator, boost.gd* _Ptr)
    {
        DestroyGdObject(_Ptr);
    }

    internal static unsafe void ConstructCtElement(std.kn* allocator, std.FixedBlock* _Ptr, std.FixedBlock* _Val)
    {
        dbo(_Ptr, _Val);
    }

    internal static unsafe void DestroyCtElement(std.kn* allocator, std.FixedBlock* _Ptr)
    {
        DestroyCtObject(_Ptr);
    }

    internal static unsafe void DestroyImageSizeElement(std.ks* allocator, cpsi.ImageSize* _Ptr)
    {
        DestroyImageSizeObject(_Ptr);
    }

    internal static unsafe void DestroyFyElement(std.ng* allocator, boost.fy* _Ptr)
    {
        DestroyFyObject(_Ptr);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsBitSet(std.oj* iterator)
    {
        return (*(int*)GetBitWordPointer(iterator) & (int)GetBitMask(iterator)) != 0;
    }

    /// <summary>
    /// Takes the pointer stored at offset 12 of the counter and passes it to dao.
    /// </summary>
    internal static unsafe void ReleaseSharedCountOk(boost.detail.ok* counter)
    {
        dao((void*)(*(int*)((nint)counter + 12)));
    }

    /// <summary>
    /// Reports no typed pointer for any requested type_info.
    /// </summary>
    internal static unsafe void* GetNullTypedPointerOk(boost.detail.ok* counter, type_info* type)
    {
        return null;
    }

    internal static unsafe void ReleaseSharedCountOl(boost.detail.ol* counter)
    {
        // Releases the CpCall pointer stored at offset 12. ReleaseCpCall skips the call when that
        // pointer is null.
        ReleaseCpCall((CpCall*)(*(int*)((nint)counter + 12)));
    }

    internal static unsafe void* GetNullTypedPointerOl(boost.detail.ol* counter, type_info* type)
    {
        return null;
    }

    internal static unsafe void ReleaseSharedCountOm(boost.detail.om* counter)
    {
        // Same pattern as the ok variant, but releases the pointer at offset 12 through dar.
        dar((void*)(*(int*)((nint)counter + 12)));
    }

    internal static unsafe void* GetNullTypedPointerOm(boost.detail.om* counter, type_info* type)
    {
        return null;
    }

    internal static unsafe void DisposeCountedBaseOk(boost.detail.ok* counter)
    {
        // Each Dispose variant hands the counter, viewed as sp_counted_base, to dwu.
        dwu((boost.detail.sp_counted_base*)counter);
    }

    internal static unsafe void DisposeCountedBaseOl(boost.detail.ol* counter)
    {
        dwu((boost.detail.sp_counted_base*)counter);
    }

    internal static unsafe void DisposeCountedBaseOm(boost.detail.om* counter)
    {
        dwu((boost.detail.sp_counted_base*)counter);
    }

    /// <summary>
    /// Clears the presence flag first, so an empty rhs leaves the target empty. When rhs has a
    /// value, SetOptionalLocale copy-constructs it into the target's storage and sets the flag back
    /// to 1.
    /// </summary>
    [SpecialName]
    internal static unsafe boost.optional_detail.ld* AssignOptionalValue(boost.optional_detail.ld* target, boost.optional_detail.ld* rhs)
    {
        *(sbyte*)target = 0;
        if (HasOptionalValue(rhs))
        {
            SetOptionalLocale(target, GetOptionalLocale2(rhs));
        }
        return target;
    }

    internal static unsafe std.oo* BuildRangeFromOffset12(std.ir* vector, std.oo* iterator)
    {
        // Builds a checked iterator at the pointer stored at offset 12, the lower bound that
        // InitFsMzIterator checks against.
        InitFsIterator(iterator, (boost.io.detail.mz*)(*(int*)((nint)vector + 12)), (std._Container_base_aux*)vector);
        return iterator;
    }

    internal static unsafe std.oo* BuildRangeFromOffset16(std.ir* vector, std.oo* iterator)
    {
        // Builds a checked iterator at the pointer stored at offset 16, the upper bound, which
        // InitFsMzIterator accepts as an end position.
        InitFsIterator(iterator, (boost.io.detail.mz*)(*(int*)((nint)vector + 16)), (std._Container_base_aux*)vector);
        return iterator;
    }

    internal static int ReadDefaultInt()
    {
        int value = eho();
        return value;
    }

    /// <summary>
    /// Fails if the iterator is invalid or its word pointer is null, and also when the absolute bit
    /// index from ComputeBitIndexOffset is not below the int at offset 8 of the container returned
    /// by dvu. A position equal to that limit cannot be read.
    /// </summary>
    internal static unsafe uint* GetBitWordPointer(std.oj* iterator)
    {
        if (!IsIteratorValid((std._Iterator_base_aux*)iterator) || *(int*)((nint)iterator + 4) == 0)
        {
            _invalid_parameter_noinfo();
        }
        if (ComputeBitIndexOffset((std.oq*)iterator) >= (uint)(*(int*)((nint)dvu((std._Iterator_base_aux*)iterator) + 8)))
        {
            _invalid_parameter_noinfo();
        }
        uint* word = (uint*)(*(int*)((nint)iterator + 4));
        return word;
    }

    internal static unsafe uint GetBitMask(std.oj* iterator)
    {
        // Shifts 1 left by the bit index stored at offset 8; for example, index 5 gives mask 32,
        // and IsBitSet ANDs that mask with the word.
        uint mask = 1u << *(int*)((nint)iterator + 8);
        return mask;
    }

    internal static unsafe std.oj* InitBitIteratorFromFu(std.fu* source, std.oj* iterator)
    {
        // Copies pointer, bit index and container binding from source through
        // CopyBitIteratorState.
        CopyBitIteratorState(iterator, (std.oq*)source);
        return iterator;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasOptionalValue(boost.optional_detail.ld* optional)
    {
        // The first byte of the optional is the presence flag; any nonzero value means a value is
        // held.
        return *(byte*)optional != 0;
    }

    internal static unsafe void SetOptionalLocale(boost.optional_detail.ld* optional, std.locale* val)
    {
        // Placement-constructs into the storage 4 bytes into the optional. The copy through eim
        // runs only when the storage pointer is non-null, but the flag is set to 1 either way.
        std.locale* storage = (std.locale*)PlacementNew(4u, GetOptionalStorage((boost.optional_detail.ob*)((nint)optional + 4)));
        if (storage != null)
        {
            eim(storage, val);
        }
        *(sbyte*)optional = 1;
    }

    internal static unsafe std.locale* GetOptionalLocale2(boost.optional_detail.ld* optional)
    {
        boost.mpl.fr tag = default(boost.mpl.fr);
        // Fetches the storage address at offset 4 and returns it unchanged through
        // PassThroughOptionalLocale; the mpl tag only picks that overload.
        return PassThroughOptionalLocale(optional, GetOptionalLocalePointer(optional), tag);
    }

    internal static unsafe std.op* InitMapRange(std.lf* map, std.op* iterator)
    {
        // Starts a checked uint iterator at the pointer stored at offset 12 of the map, bound to
        // the map as its container.
        InitOpIterator(iterator, (uint*)(*(int*)((nint)map + 12)), (std._Container_base_aux*)map);
        return iterator;
    }

    internal static unsafe uint GetElementCount(std.ir* vector)
    {
        int count;
        // A null base pointer means no storage, so the count is 0 without a subtraction.
        if (*(int*)((nint)vector + 12) == 0)
        {
            count = 0;
        }
        else
        {
            // Byte span from base (offset 12) to offset 20, divided by the 100-byte element size;
            // for example, a 500-byte span gives 5.
            count = (*(int*)((nint)vector + 20) - *(int*)((nint)vector + 12)) / 100;
        }
        return (uint)count;
    }

    internal static unsafe boost.io.detail.mz* InsertMzElements(std.ir* vector, boost.io.detail.mz* _Ptr, uint _Count, boost.io.detail.mz* _Val)
    {
        // dbw fills _Count copies of *_Val starting at _Ptr, using the allocator 8 bytes into the
        // vector. The return value is the position just past the last filled element.
        dbw(_Ptr, _Count, _Val, (std.na*)((nint)vector + 8));
        boost.io.detail.mz* end = (boost.io.detail.mz*)((nint)_Ptr + (int)(_Count * 100u));
        return end;
    }

    internal static unsafe std.oj* CopyBitIteratorState(std.oj* iterator, std.oq* _Right)
    {
        // Rebuilds the state through InitBitIteratorState rather than copying raw bytes, so the
        // copy is bound to the same container as _Right.
        InitBitIteratorState((std.oq*)iterator, (uint*)(*(int*)((nint)_Right + 4)), (uint)(*(int*)((nint)_Right + 8)), dvu((std._Iterator_base_aux*)_Right));
        return iterator;
    }

    internal static unsafe uint ComputeBitIndexOffset(std.oq* iterator)
    {
        uint offset = (uint)(*(int*)((nint)iterator + 8));
        // Absolute bit index = words between the stored word pointer and czd's pointer (byte gap
        // shifted right by 2) times 32, plus the in-word index; for example, a gap of 2 words with
        // bit 5 gives 69.
        offset = (uint)((int)offset + (int)(((nint)(*(int*)((nint)iterator + 4)) - (nint)czd(iterator)) >> 2) * 32);
        return offset;
    }

    internal static unsafe std.fu* InitFtIterator(std.fu* iterator, uint* _Ptr, std._Container_base_aux* _Mypvbool)
    {
        InitFtBitIterator((std.ft*)iterator, _Ptr, _Mypvbool);
        return iterator;
    }

    /// <summary>
    /// Delegates to AdvanceBitIterator, which checks bounds and carries across word boundaries.
    /// </summary>
    internal static unsafe std.fu* AdvanceFtIterator(std.fu* iterator, int _Off)
    {
        AdvanceBitIterator((std.ft*)iterator, _Off);
        return iterator;
    }

    internal static unsafe std.oo* InitFsIterator(std.oo* iterator, boost.io.detail.mz* _Ptr, std._Container_base_aux* _Pvector)
    {
        InitFsMzIterator((std.fs*)iterator, _Ptr, _Pvector);
        return iterator;
    }

    /// <summary>
    /// Delegates to AdvanceFsMzIterator, which moves in 100-byte element steps.
    /// </summary>
    internal static unsafe std.oo* AdvanceFsIterator(std.oo* iterator, int _Off)
    {
        AdvanceFsMzIterator((std.fs*)iterator, _Off);
        return iterator;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFsNotEqual(std.fs* iterator, std.fs* _Right)
    {
        return !IsFsEqual(iterator, _Right);
    }

    internal static unsafe std.locale* GetOptionalLocalePointer(boost.optional_detail.ld* optional)
    {
        std.locale* locale = (std.locale*)CastToVoidPointer((boost.optional_detail.ob*)((nint)optional + 4));
        return locale;
    }

    internal static unsafe std.locale* PassThroughOptionalLocale(boost.optional_detail.ld* optional, std.locale* p, boost.mpl.fr tag)
    {
        return p;
    }

    internal static unsafe std.oq* InitBitIteratorState(std.oq* iterator, uint* _Ptr, uint _Off, std._Container_base_aux* _Mypvbool)
    {
        // Resets the base, then writes the word pointer and bit index. The null-container check
        // comes after those writes, so the fields are filled even when it fails.
        ResetOtIterator((std.ot*)iterator);
        *(int*)((nint)iterator + 4) = (int)_Ptr;
        *(int*)((nint)iterator + 8) = (int)_Off;
        if (_Mypvbool == null)
        {
            _invalid_parameter_noinfo();
        }
        BindIteratorToContainer((std._Iterator_base_aux*)iterator, _Mypvbool);
        return iterator;
    }

    internal static unsafe std.ft* InitFtBitIterator(std.ft* iterator, uint* _Ptr, std._Container_base_aux* _Mypvbool)
    {
        // A fresh bit iterator always starts at bit 0 of the given word.
        InitBitIteratorState((std.oq*)iterator, _Ptr, 0u, _Mypvbool);
        return iterator;
    }

    internal static unsafe std.ft* AdvanceBitIterator(std.ft* iterator, int _Off)
    {
        // A zero offset returns at once, before any validity checks.
        if (_Off == 0)
        {
            return iterator;
        }
        if (!IsIteratorValid((std._Iterator_base_aux*)iterator) || *(int*)((nint)iterator + 4) == 0)
        {
            _invalid_parameter_noinfo();
        }
        // Moving back past absolute index 0, or forward past the container's limit at its offset
        // 8, is rejected. Landing exactly on the limit is allowed.
        if (_Off < 0)
        {
            if (ComputeBitIndexOffset((std.oq*)iterator) < (uint)(-_Off))
            {
                _invalid_parameter_noinfo();
            }
        }
        else if ((uint)((int)ComputeBitIndexOffset((std.oq*)iterator) + _Off) > (uint)(*(int*)((nint)dvu((std._Iterator_base_aux*)iterator) + 8)))
        {
            _invalid_parameter_noinfo();
        }
        // A backward move that underflows the current word: for example, bit 3 with offset -5
        // gives -2; (uint)(-1 - (-2)) / 32 + 1 = 1 word back, and (uint)(-2) % 32 = 30, so the
        // result is bit 30 of the previous word. Otherwise, for example, bit 30 + 5 = 35 moves 35
        // / 32 = 1 word forward to bit 3.
        if (_Off < 0 && (uint)(*(int*)((nint)iterator + 8)) < (uint)(0 - _Off))
        {
            *(int*)((nint)iterator + 8) = *(int*)((nint)iterator + 8) + _Off;
            *(int*)((nint)iterator + 4) = *(int*)((nint)iterator + 4) - ((int)((uint)(-1 - *(int*)((nint)iterator + 8)) / 32u) + 1) * 4;
            *(int*)((nint)iterator + 8) = (int)((uint)(*(int*)((nint)iterator + 8)) % 32u);
        }
        else
        {
            *(int*)((nint)iterator + 8) = *(int*)((nint)iterator + 8) + _Off;
            *(int*)((nint)iterator + 4) = *(int*)((nint)iterator + 4) + (int)((uint)(*(int*)((nint)iterator + 8)) / 32u) * 4;
            *(int*)((nint)iterator + 8) = (int)((uint)(*(int*)((nint)iterator + 8)) % 32u);
        }
        return iterator;
    }

    internal static unsafe std.fs* InitFsMzIterator(std.fs* iterator, boost.io.detail.mz* _Ptr, std._Container_base_aux* _Pvector)
    {
        // Resets the base first. The pointer must lie between the container's pointers at offsets
        // 12 and 16 inclusive, and a null container fails, before the iterator is bound and the
        // pointer stored at offset 4.
        ResetOuIterator((std.ou*)iterator);
        if (_Pvector == null || (uint)(*(int*)((nint)_Pvector + 12)) > (nuint)(nint)_Ptr || (nuint)(nint)_Ptr > (uint)(*(int*)((nint)_Pvector + 16)))
        {
            _invalid_parameter_noinfo();
        }
        BindIteratorToContainer((std._Iterator_base_aux*)iterator, _Pvector);
        *(int*)((nint)iterator + 4) = (int)_Ptr;
        return iterator;
    }

    internal static unsafe std.fs* AdvanceFsMzIterator(std.fs* iterator, int _Off)
    {
        if (!IsIteratorValid((std._Iterator_base_aux*)iterator))
        {
            _invalid_parameter_noinfo();
        }
        // Computes the candidate pointer as current + _Off * 100 and requires it within the
        // container's [offset 12, offset 16] range before storing it. The comparison is done in
        // uint, so a pointer below the lower bound is caught by the second test.
        if ((uint)(*(int*)((nint)iterator + 4) + _Off * 100) > (uint)(*(int*)((nint)dvu((std._Iterator_base_aux*)iterator) + 16)) || (uint)(*(int*)((nint)iterator + 4) + _Off * 100) < (uint)(*(int*)((nint)dvu((std._Iterator_base_aux*)iterator) + 12)))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)((nint)iterator + 4) = *(int*)((nint)iterator + 4) + _Off * 100;
        return iterator;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFsEqual(std.fs* iterator, std.fs* _Right)
    {
        // Both iterators must be valid and belong to the same container, as IteratorBaseEquals
        // checks. Only then are the element pointers at offset 4 compared.
        if (!IsIteratorValid((std._Iterator_base_aux*)iterator) || !IteratorBaseEquals((std._Iterator_base_aux*)iterator, (std._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }
        return *(int*)((nint)iterator + 4) == *(int*)((nint)_Right + 4);
    }

    internal static unsafe std.op* InitOpIterator(std.op* iterator, uint* _Ptr, std._Container_base_aux* _Pvector)
    {
        InitFvIterator((std.fv*)iterator, _Ptr, _Pvector);
        return iterator;
    }

    /// <summary>
    /// The Reset chain (ot → ov, ou → ow, ox → oy) ends in ResetIteratorBase on the shared base
    /// part.
    /// </summary>
    internal static unsafe std.ot* ResetOtIterator(std.ot* iterator)
    {
        ResetOvIterator((std.ov*)iterator);
        return iterator;
    }

    internal static unsafe std.ou* ResetOuIterator(std.ou* iterator)
    {
        ResetOwIterator((std.ow*)iterator);
        return iterator;
    }

    internal static unsafe std.ov* ResetOvIterator(std.ov* iterator)
    {
        ResetIteratorBase((std._Iterator_base_aux*)iterator);
        return iterator;
    }

    internal static unsafe std.ow* ResetOwIterator(std.ow* iterator)
    {
        ResetIteratorBase((std._Iterator_base_aux*)iterator);
        return iterator;
    }

    /// <summary>
    /// Exposes the optional's raw storage address for reuse as a locale pointer.
    /// </summary>
    internal static unsafe void* CastToVoidPointer(boost.optional_detail.ob* storage)
    {
        return (void*)storage;
    }

    internal static unsafe std.fv* InitFvIterator(std.fv* iterator, uint* _Ptr, std._Container_base_aux* _Pvector)
    {
        // Applies the same bounds rule as InitFsMzIterator to a uint element pointer: null
        // container or out-of-range pointer fails, and the upper bound itself is allowed.
        ResetOxIterator((std.ox*)iterator);
        if (_Pvector == null || (uint)(*(int*)((nint)_Pvector + 12)) > (nuint)(nint)_Ptr || (nuint)(nint)_Ptr > (uint)(*(int*)((nint)_Pvector + 16)))
        {
            _invalid_parameter_noinfo();
        }
        BindIteratorToContainer((std._Iterator_base_aux*)iterator, _Pvector);
        *(int*)((nint)iterator + 4) = (int)_Ptr;
        return iterator;
    }

    internal static unsafe std.ox* ResetOxIterator(std.ox* iterator)
    {
        ResetOyIterator((std.oy*)iterator);
        return iterator;
    }

    internal static unsafe std.oy* ResetOyIterator(std.oy* iterator)
    {
        ResetIteratorBase((std._Iterator_base_aux*)iterator);
        return iterator;
    }

    internal static unsafe std.oz* PassThroughOz(std.oz* x)
    {
        return x;
    }

    internal static unsafe void NormalizeMzFlags(boost.io.detail.mz* item)
    {
        // If bit 0 at offset 96 is set: with bit 64 at offset 72 also set, bit 0 is cleared.
        // Otherwise bit 1 at 96 is cleared, 48 is stored at offset 68, and offset 72 has bits 64,
        // 128 and 256 cleared (mask -449) and then 256 set.
        if ((*(int*)((nint)item + 96) & 1) != 0)
        {
            if ((*(int*)((nint)item + 72) & 64) != 0)
            {
                *(int*)((nint)item + 96) = *(int*)((nint)item + 96) & -2;
            }
            else
            {
                *(int*)((nint)item + 96) = *(int*)((nint)item + 96) & -3;
                *(short*)((nint)item + 68) = 48;
                *(int*)((nint)item + 72) = *(int*)((nint)item + 72) & -449 | 256;
            }
        }
        // Runs after the first block, so bit 1 at offset 96 is finally cleared whenever bit 32 at
        // offset 72 is set.
        if ((*(int*)((nint)item + 96) & 2) != 0 && (*(int*)((nint)item + 72) & 32) != 0)
        {
            *(int*)((nint)item + 96) = *(int*)((nint)item + 96) & -3;
        }
    }

    internal static unsafe void ReleaseCpCall(CpCall* x)
    {
        // Null pointers are skipped; otherwise dbx receives the object with argument 1.
        if (x != null)
        {
            dbx(x, 1u);
        }
    }

    internal static unsafe boost.gd* UnwrapGdIterator(boost.gd** _It, std._Unchanged_checked_iterator_base_type_tag tag)
    {
        return *_It;
    }

    internal static unsafe boost.gd* CopyGdRange(boost.gd* _First, boost.gd* _Last, boost.gd* _Dest, std.forward_iterator_tag forwardTag, std._Nonscalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag checkedTag)
    {
        // Copy-assigns each 8-byte source element into the destination through egg, moving both
        // pointers together. Returns the position after the last written element; for example, a
        // 24-byte source gives _Dest + 24.
        for (; (nint)_First != (nint)_Last; _First = (boost.gd*)((nint)_First + 8))
        {
            egg(_Dest, _First);
            _Dest = (boost.gd*)((nint)_Dest + 8);
        }
        return _Dest;
    }

    internal static unsafe std.FixedBlock* UnwrapCtDifferentIterator(std.fo* _It)
    {
        std._Different_checked_iterator_base_type_tag tag = default(std._Different_checked_iterator_base_type_tag);
        // Unlike the unchanged-tag unwraps, this passes a different-base tag and leaves the
        // extraction to dew.
        return dew(_It, tag);
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetCtDifferentPtrTag(std.fo* iterator, std.FixedBlock** target)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe std.FixedBlock* UnwrapCtIterator(std.FixedBlock** _It, std._Unchanged_checked_iterator_base_type_tag tag)
    {
        return *_It;
    }

    internal static unsafe std.FixedBlock* CopyCtRange(std.FixedBlock* _First, std.FixedBlock* _Last, std.FixedBlock* _Dest, std.forward_iterator_tag forwardTag, std._Nonscalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag checkedTag)
    {
        // Same walk as CopyGdRange, using ekl and a 28-byte stride for FixedBlock.
        for (; (nint)_First != (nint)_Last; _First = (std.FixedBlock*)((nint)_First + 28))
        {
            ekl(_Dest, _First);
            _Dest = (std.FixedBlock*)((nint)_Dest + 28);
        }
        return _Dest;
    }

    internal static unsafe boost.AccountHandle* UnwrapGpIterator(boost.AccountHandle** _It, std._Unchanged_checked_iterator_base_type_tag tag)
    {
        return *_It;
    }

    internal static unsafe boost.AccountHandle* CopyGpRange(boost.AccountHandle* _First, boost.AccountHandle* _Last, boost.AccountHandle* _Dest, std.forward_iterator_tag forwardTag, std._Nonscalar_ptr_iterator_tag pointerTag, std._Range_checked_iterator_tag checkedTag)
    {
        // Same walk, using ega for 8-byte AccountHandle elements.
        for (; (nint)_First != (nint)_Last; _First = (boost.AccountHandle*)((nint)_First + 8))
        {
            ega(_Dest, _First);
            _Dest = (boost.AccountHandle*)((nint)_Dest + 8);
        }
        return _Dest;
    }

    internal static unsafe cpsi.ImageSize* UnwrapImageSizeDifferentIterator(std.PageIterator* _It)
    {
        std._Different_checked_iterator_base_type_tag tag = default(std._Different_checked_iterator_base_type_tag);
        // Extracts the raw ImageSize pointer from the page iterator through dex with a
        // different-base tag.
        return dex(_It, tag);
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag GetImageSizeDifferentPtrTag(std.PageIterator* iterator, cpsi.ImageSize** target)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe cpsi.ImageSize* UnwrapImageSizeIterator(cpsi.ImageSize** _It, std._Unchanged_checked_iterator_base_type_tag tag)
    {
        return *_It;
    }

    internal static unsafe cpsi.DTMFTone** UnwrapDtmfIterator(cpsi.DTMFTone*** _It, std._Unchanged_checked_iterator_base_type_tag tag)
    {
        return *_It;
    }

    internal static unsafe boost.gd* MoveGdRange(boost.gd* _First, boost.gd* _Last, boost.gd* _Dest, std.kj* _Al, std._Undefined_move_tag moveTag, std._Range_checked_iterator_tag checkedTag)
    {
        // The whole move, including the allocator, is left to dfa, whose result is returned as the
        // new destination end.
        boost.gd* destEnd = dfa(_First, _Last, _Dest, _Al);
        return destEnd;
    }

    /// <summary>
    /// Writes fixed starting values: 0 at offset 0, 6 at offset 4, the fill character at offset 8,
    /// 513 at offset 12, and 0 at offsets 16 and 20. The optional at offset 24 is not touched.
    /// </summary>
    internal static unsafe void InitFormatState(boost.io.detail.oi* state, [MarshalAs(UnmanagedType.U2)] char fill)
    {
        *(int*)state = 0;
        *(int*)((nint)state + 4) = 6;
        *(char*)((nint)state + 8) = fill;
        *(int*)((nint)state + 12) = 513;
        *(int*)((nint)state + 20) = 0;
        *(int*)((nint)state + 16) = 0;
    }

    /// <summary>
    /// Each Destroy*Object calls its matching routine with a 0 argument, except ImageSize, which
    /// does nothing.
    /// </summary>
    internal static unsafe void DestroyGpObject(boost.AccountHandle* _Ptr)
    {
        dby(_Ptr, 0u);
    }

    internal static unsafe void DestroyFzObject(boost.CallHandle* _Ptr)
    {
        dbz(_Ptr, 0u);
    }

    internal static unsafe void DestroyMzObject(boost.io.detail.mz* _Ptr)
    {
        dca(_Ptr, 0u);
    }

    internal static unsafe void DestroyGdObject(boost.gd* _Ptr)
    {
        dcb(_Ptr, 0u);
    }

    internal static unsafe void DestroyCtObject(std.FixedBlock* _Ptr)
    {
        dcc(_Ptr, 0u);
    }

    internal static unsafe void DestroyImageSizeObject(cpsi.ImageSize* _Ptr)
    {
    }

    internal static unsafe void DestroyFyObject(boost.fy* _Ptr)
    {
        dcd(_Ptr, 0u);
    }
}
