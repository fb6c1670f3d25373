/*
 * Static pointer-level helpers that back container allocators and iterators, single-pointer owning
 * wrappers, and COM string and variant values. Container helpers pass ranges, counts and values on
 * to sibling routines such as rev, rex, rej, rdu and rdd, and build default tag structs that steer
 * a call to a particular overload. Many wrapper types keep one pointer-sized value in their first
 * eight bytes. Helpers zero that slot to mark it empty, read it back, hand out its address, or
 * move it by reading, zeroing and storing. COM helpers pair SysAlloc/SysFree and
 * VariantInit/VariantCopy calls, and a process-wide instance is created lazily in krj and reused
 * by later calls.
 */
using GalviVio;

namespace SMESrvr
{
    partial class Module1
    {
        /// <summary>
        /// Returns a fixed constant and never reads self, so every call yields the same value.
        /// </summary>
        internal static unsafe ulong qyq( std.zd* self )
        {
            return 768614336404564650ul;
        }

        /// <summary>
        /// Passes the range on to the three-argument rci and reuses self as the std.zn allocator
        /// view. This works only while that layout reinterpretation holds.
        /// </summary>
        internal static unsafe void qyr( std.zd* self, Sme.zh* _First, Sme.zh* _Last )
        {
            rci( _First, _Last, ( (std.zn* )self ) );
        }

        /// <summary>
        /// Frees the block at _Ptr. The element count is ignored because delete needs only the
        /// address.
        /// </summary>
        internal static unsafe void qyu( std.zn* self, Sme.zh* _Ptr, ulong __unnamed001 )
        {
            delete( (void* )_Ptr );
        }

        /// <summary>
        /// Allocation of _Count elements is left entirely to rcm, and the zero second argument is
        /// passed through unchanged.
        /// </summary>
        internal static unsafe Sme.zh* qyv( std.zn* self, ulong _Count )
        {
            return rcm( _Count, 0L );
        }

        /// <summary>
        /// Reads the node's first field as a link slot by reinterpreting the node address itself;
        /// no offset is added.
        /// </summary>
        internal static unsafe std.zx._Node** qyx( std.zx._Node* _Pnode )
        {
            return ( (std.zx._Node** )_Pnode );
        }

        /// <summary>
        /// Dereferences _Parg into a local and returns self without writing to it, so _Parg must
        /// point at readable memory.
        /// </summary>
        internal static unsafe std.aap* qzf( std.aap* self, std.zc* _Parg, std.zy* _Al )
        {
            std.zc copy;
            copy = *_Parg;
            return self;
        }

        /// <summary>
        /// Reinterprets the value's address as an int pointer, so the int is taken from the first
        /// four bytes of std.zk.
        /// </summary>
        internal static unsafe int* qzg( std.zk* _Val )
        {
            return ( (int* )_Val );
        }

        /// <summary>
        /// Assignment-style operator that returns self; nothing is read from other.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe std.zy* qwl( std.zy* self, std.zy* other )
        {
            return self;
        }

        /// <summary>
        /// Releases node memory directly through delete, without the cleanup step that rdd
        /// performs.
        /// </summary>
        internal static unsafe void qzh( std.aar* self, std.zx._Node* _Ptr, ulong __unnamed001 )
        {
            delete( (void* )_Ptr );
        }

        /// <summary>
        /// Flag 0 makes rdd run the node cleanup while keeping the memory allocated.
        /// </summary>
        internal static unsafe void qzi( std.aar* self, std.zx._Node* _Ptr )
        {
            rdd( _Ptr, 0u );
        }

        internal static unsafe void qzj( std.aas* self, std.zx._Node** _Ptr )
        {
        }

        /// <summary>
        /// Frees the int buffer; the count argument plays no part.
        /// </summary>
        internal static unsafe void qzk( std.kn* self, int* _Ptr, ulong __unnamed001 )
        {
            delete( (void* )_Ptr );
        }

        /// <summary>
        /// Allocates room for _Count ints through rcp, which does all the sizing.
        /// </summary>
        internal static unsafe int* qzl( std.kn* self, ulong _Count )
        {
            return rcp( _Count, 0L );
        }

        /// <summary>
        /// Steps the iterator through rbt on its const view and returns self, so calls can be
        /// chained in place.
        /// </summary>
        internal static unsafe std.zb.iterator* qzm( std.zb.iterator* self )
        {
            rbt( ( (std.zb.const_iterator* )self ) );
            return self;
        }

        /// <summary>
        /// Steps the const iterator in place via rar and returns the same pointer.
        /// </summary>
        internal static unsafe std.zb.const_iterator* qzn( std.zb.const_iterator* self )
        {
            rar( self );
            return self;
        }

        /// <summary>
        /// Fixed constant, independent of self.
        /// </summary>
        internal static unsafe ulong qzo( std.zl* self )
        {
            return 4611686018427387903ul;
        }

        /// <summary>
        /// Empty body: the int range is left as it is.
        /// </summary>
        internal static unsafe void qzp( std.zl* self, int* _First, int* _Last )
        {
        }

        /// <summary>
        /// Iterator difference as a signed element count, computed by raw on the std.zm view of
        /// self.
        /// </summary>
        internal static unsafe long qzt( std.yw* self, std.zm* _Right )
        {
            return raw( (std.zm* )self, _Right );
        }

        /// <summary>
        /// Binds the iterator to element _Ptr inside the container at _Pvector through ray, then
        /// returns self for use as the constructed object.
        /// </summary>
        internal static unsafe std.za* qzv( std.za* self, Sme.zh* _Ptr, std._Container_base* _Pvector )
        {
            ray( ( (std.aat* )self ), _Ptr, _Pvector );
            return self;
        }

        /// <summary>
        /// Signed distance between two iterators, delegated to raz.
        /// </summary>
        internal static unsafe long qzx( std.za* self, std.aat* _Right )
        {
            return raz( ( (std.aat* )self ), _Right );
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal static unsafe bool qzy( std.aat* self, std.aat* _Right )
        {
            // Inverts rba: the result is true exactly when rba reports false for the two
            // iterators.
            return
                ( byte )( rba( ( (std.aat* )self ), ( (std.aat* )_Right ) ) ?
                    0 :
                    1
                ) != 0;
        }

        /// <summary>
        /// Fixed constant; self is not read.
        /// </summary>
        internal static unsafe ulong raa( std.yz* self )
        {
            return 288230376151711743ul;
        }

        /// <summary>
        /// Reads the std.ti argument into a local and returns self unchanged.
        /// </summary>
        internal static unsafe std.aau* rag( std.aau* self, std.ti* _Parg, std.zq* _Al )
        {
            std.ti copy;
            copy = *_Parg;
            return self;
        }

        /// <summary>
        /// Steps the const iterator with rbm and returns it for chaining.
        /// </summary>
        internal static unsafe std.yz.const_iterator* rah( std.yz.const_iterator* self )
        {
            rbm( ( (std.yz.const_iterator* )self ) );
            return self;
        }

        /// <summary>
        /// Same constant as qyq, reached through the std.zn type instead of std.zd.
        /// </summary>
        internal static unsafe ulong raj( std.zn* self )
        {
            return 768614336404564650ul;
        }

        /// <summary>
        /// Fixed constant; self is not read.
        /// </summary>
        internal static unsafe ulong ral( std.zb* self )
        {
            return 576460752303423487ul;
        }

        /// <summary>
        /// Copies *_Parg into a local and returns self with no field written.
        /// </summary>
        internal static unsafe std.aav* rap( std.aav* self, std.zc* _Parg, std.zy* _Al )
        {
            std.zc copy;
            copy = *_Parg;
            return self;
        }

        /// <summary>
        /// Advances in place through rbt, the same step qzm uses after its cast.
        /// </summary>
        internal static unsafe std.zb.const_iterator* raq( std.zb.const_iterator* self )
        {
            rbt( self );
            return self;
        }

        /// <summary>
        /// Returns the caller-supplied result buffer untouched, so its content is whatever the
        /// caller put there.
        /// </summary>
        internal static unsafe std.tp* ras( std.tf* self, std.tp* result )
        {
            return result;
        }

        /// <summary>
        /// Hands back result untouched; self is ignored.
        /// </summary>
        internal static unsafe std.ti* rat( std.tf* self, std.ti* result )
        {
            return result;
        }

        /// <summary>
        /// Moves the iterator by _Off positions through rbu; a negative _Off is passed through as
        /// is.
        /// </summary>
        internal static unsafe std.yw* rav( std.yw* self, long _Off )
        {
            rbu( ( (std.zm* )self ), _Off );
            return self;
        }

        /// <summary>
        /// Offsets the iterator by _Off using rbv on its std.aat view.
        /// </summary>
        internal static unsafe std.za* rax( std.za* self, long _Off )
        {
            rbv( ( (std.aat* )self ), _Off );
            return self;
        }

        /// <summary>
        /// Zeroes the first eight bytes, leaving the object holding a null pointer.
        /// </summary>
        internal static unsafe std.aaw* rbd( std.aaw* self )
        {
            *( (long* )self ) = ( long )0;
            return self;
        }

        /// <summary>
        /// Reads the std.ti argument into a local; self is returned as is.
        /// </summary>
        internal static unsafe std.zp* rbh( std.zp* self, std.ti* _Parg, std.zq* _Al )
        {
            std.ti copy;
            copy = *_Parg;
            return self;
        }

        /// <summary>
        /// Fixed constant, matching raa.
        /// </summary>
        internal static unsafe ulong rbi( std.zq* self )
        {
            return 288230376151711743ul;
        }

        /// <summary>
        /// Node allocation for _Count nodes is done by rcx.
        /// </summary>
        internal static unsafe std.zp._Node* rbj( std.aam* self, ulong _Count )
        {
            return rcx( _Count, 0L );
        }

        /// <summary>
        /// Flag 0 to rde destroys the node's contents but does not free its memory.
        /// </summary>
        internal static unsafe void rbk( std.aam* self, std.zp._Node* _Ptr )
        {
            rde( _Ptr, 0u );
        }

        /// <summary>
        /// Stores the node pointer into the slot only when the slot address is non-null. A null
        /// _Ptr is skipped silently, and *_Val is then never read.
        /// </summary>
        internal static unsafe void rbl( std.aan* self, std.zp._Node** _Ptr, std.zp._Node** _Val )
        {
            if( _Ptr != null )
                *( ( long* )_Ptr ) = *( long* )_Val;
        }

        internal static unsafe std.zx* rbp( std.zx* self, std.zc* _Parg, std.zy* _Al )
        {
            std.zc copy;
            copy = *_Parg;
            return self;
        }

        internal static unsafe ulong rbq( std.zy* self )
        {
            return 576460752303423487ul;
        }

        /// <summary>
        /// Allocates _Count nodes of this list type through rdb.
        /// </summary>
        internal static unsafe std.zx._Node* rbr( std.aar* self, ulong _Count )
        {
            return rdb( _Count, 0L );
        }

        /// <summary>
        /// Writes *_Val into *_Ptr only if _Ptr is non-null, the same rule as rbl.
        /// </summary>
        internal static unsafe void rbs( std.aas* self, std.zx._Node** _Ptr, std.zx._Node** _Val )
        {
            if( _Ptr != null )
                *( ( long* )_Ptr ) = *( long* )_Val;
        }

        /// <summary>
        /// Takes the argument by value and returns self without storing it.
        /// </summary>
        internal static unsafe std.aal* rby( std.aal* self, std.ti _Parg )
        {
            return self;
        }

        internal static unsafe std.aaq* rbz( std.aaq* self, std.zc _Parg )
        {
            return self;
        }

        /// <summary>
        /// Fills _Count ints starting at _First with *_Val via rej; the allocator is not consulted.
        /// </summary>
        internal static unsafe void rcf( int* _First, ulong _Count, int* _Val, std.kn* _Al )
        {
            rej( _First, _Count, _Val );
        }

        /// <summary>
        /// Empty: nothing is done for the pointer slot.
        /// </summary>
        internal static unsafe void rch( std.zp._Node** _Ptr )
        {
        }

        /// <summary>
        /// Builds a default non-scalar tag so that the call resolves to the tagged four-argument
        /// rci overload.
        /// </summary>
        internal static unsafe void rci( Sme.zh* _First, Sme.zh* _Last, std.zn* _Al )
        {
            std._Nonscalar_ptr_iterator_tag tag;
            std._Nonscalar_ptr_iterator_tag defaultTag = default( std._Nonscalar_ptr_iterator_tag );
            tag = defaultTag;
            rci( _First, _Last, _Al, tag );
        }

        /// <summary>
        /// Copies [_First, _Last) to _Ptr through rev, with self reinterpreted as the std.zn
        /// allocator. It returns what rev returns.
        /// </summary>
        internal static unsafe Sme.zh* rcj( std.zd* self, Sme.zh* _First, Sme.zh* _Last, Sme.zh* _Ptr )
        {
            return rev( _First, _Last, _Ptr, ( (std.zn* )self ) );
        }

        /// <summary>
        /// Assigns *_Val across the range through rdu.
        /// </summary>
        internal static unsafe void rck( Sme.zh* _First, Sme.zh* _Last, Sme.zh* _Val )
        {
            rdu( _First, _Last, _Val );
        }

        /// <summary>
        /// Runs node cleanup with flag 0, so the storage stays allocated for the caller.
        /// </summary>
        internal static unsafe void rcn( std.zx._Node* _Ptr )
        {
            rdd( _Ptr, 0u );
        }

        /// <summary>
        /// Empty body; the slot is left as it is.
        /// </summary>
        internal static unsafe void rco( std.zx._Node** _Ptr )
        {
        }

        /// <summary>
        /// Empty body: the int range needs no per-element work here.
        /// </summary>
        internal static unsafe void rcq( int* _First, int* _Last, std.kn* _Al )
        {
        }

        /// <summary>
        /// Copies an int range to _Ptr via rex, using self as the allocator view.
        /// </summary>
        internal static unsafe int* rcr( std.zl* self, int* _First, int* _Last, int* _Ptr )
        {
            return rex( _First, _Last, _Ptr, ( (std.kn* )self ) );
        }

        /// <summary>
        /// Assigns *_Val over [_First, _Last) through rdz.
        /// </summary>
        internal static unsafe void rcs( int* _First, int* _Last, int* _Val )
        {
            rdz( _First, _Last, _Val );
        }

        /// <summary>
        /// Allocator-based constructor that keeps nothing from allocator.
        /// </summary>
        internal static unsafe std.aan* rcu( std.aan* self, std.zq* allocator )
        {
            return self;
        }

        internal static unsafe std.aas* rcv( std.aas* self, std.zy* allocator )
        {
            return self;
        }

        internal static unsafe std.aam* rcw( std.aam* self, std.zq* allocator )
        {
            return self;
        }

        /// <summary>
        /// Cleanup without freeing, the same as rbk without the self argument.
        /// </summary>
        internal static unsafe void rcy( std.zp._Node* _Ptr )
        {
            rde( _Ptr, 0u );
        }

        /// <summary>
        /// Null-checked store of one node pointer into a slot.
        /// </summary>
        internal static unsafe void rcz( std.zp._Node** _Ptr, std.zp._Node** _Val )
        {
            if( _Ptr != null )
                *( ( long* )_Ptr ) = *( long* )_Val;
        }

        /// <summary>
        /// Returns self; the allocator argument is not kept.
        /// </summary>
        internal static unsafe std.aar* rda( std.aar* self, std.zy* allocator )
        {
            return self;
        }

        /// <summary>
        /// Stores *_Val into *_Ptr unless _Ptr is null.
        /// </summary>
        internal static unsafe void rdc( std.zx._Node** _Ptr, std.zx._Node** _Val )
        {
            if( _Ptr != null )
                *( ( long* )_Ptr ) = *( long* )_Val;
        }

        /// <summary>
        /// Runs rdf on the node, then frees it when bit 0 of flags is set. With flags 0 the node is
        /// only cleaned up; with flags 1 it is also freed, and the returned address then points at
        /// released memory.
        /// </summary>
        internal static unsafe void* rdd( std.zx._Node* self, uint flags )
        {
            rdf( self );
            if( ( flags & 1u ) != 0u )
                delete( (void* )self );
            return self;
        }

        /// <summary>
        /// Same pattern as rdd for the other node type: rdg cleans up, and bit 0 decides whether
        /// the memory is freed.
        /// </summary>
        internal static unsafe void* rde( std.zp._Node* self, uint flags )
        {
            rdg( self );
            if( ( flags & 1u ) != 0u )
                delete( (void* )self );
            return self;
        }

        /// <summary>
        /// Dereferences a pointer-to-element by reading the eight bytes at _It.
        /// </summary>
        internal static unsafe Sme.zh* rdl( Sme.zh** _It )
        {
            return ( Sme.zh* )*( ( long* )_It );
        }

        /// <summary>
        /// Returns self; the range arguments only pick this overload.
        /// </summary>
        internal static unsafe std.random_access_iterator_tag* rdm
        ( std.random_access_iterator_tag* self, Sme.zh** first, Sme.zh** last )
        {
            return self;
        }

        /// <summary>
        /// Returns an empty non-scalar tag; the pointers are never read, and the value matters only
        /// for its type.
        /// </summary>
        internal static unsafe std._Nonscalar_ptr_iterator_tag rdn( Sme.zh** first, Sme.zh** last )
        {
            std._Nonscalar_ptr_iterator_tag tag = default( std._Nonscalar_ptr_iterator_tag );
            return tag;
        }

        /// <summary>
        /// Returns an empty scalar tag for int ranges, which selects the scalar overloads such as
        /// the tagged rcq.
        /// </summary>
        internal static unsafe std._Scalar_ptr_iterator_tag rdq( int** first, int** last )
        {
            std._Scalar_ptr_iterator_tag tag = default( std._Scalar_ptr_iterator_tag );
            return tag;
        }

        /// <summary>
        /// Tag overload of the fill: both tags and the allocator are ignored, and the work goes to
        /// rej.
        /// </summary>
        internal static unsafe void rdr
        ( 
            int* _First, 
            ulong _Count, 
            int* _Val, 
            std.kn* __unnamed003,
            std._Scalar_ptr_iterator_tag __unnamed004,
            std._Range_checked_iterator_tag __unnamed005
        )
        {
            rej( _First, _Count, _Val );
        }

        /// <summary>
        /// Copies via rev, the same as rcj without the self cast.
        /// </summary>
        internal static unsafe Sme.zh* rdt( Sme.zh* _First, Sme.zh* _Last, Sme.zh* _Dest, std.zn* _Al )
        {
            return rev( _First, _Last, _Dest, _Al );
        }

        /// <summary>
        /// Returns an empty move tag whose type drives overload choice in rel and ren.
        /// </summary>
        internal static unsafe std._Undefined_move_tag rdv( Sme.zh** iterator )
        {
            std._Undefined_move_tag tag = default( std._Undefined_move_tag );
            return tag;
        }

        /// <summary>
        /// Scalar-tag overload with an empty body, so no per-element step is taken for ints.
        /// </summary>
        internal static unsafe void rcq
        (
            int* _First,
            int* _Last,
            std.kn* _Al,
            std._Scalar_ptr_iterator_tag __unnamed003
        )
        {
        }

        /// <summary>
        /// Int-range copy through rex; the result is whatever rex returns.
        /// </summary>
        internal static unsafe int* rdx( int* _First, int* _Last, int* _Dest, std.kn* _Al )
        {
            return rex( _First, _Last, _Dest, _Al );
        }

        /// <summary>
        /// Reads the int pointer stored at _It.
        /// </summary>
        internal static unsafe int* rdy( int** _It )
        {
            return ( int* )*( ( long* )_It );
        }

        internal static unsafe std.random_access_iterator_tag* rea
        ( std.random_access_iterator_tag* self, int** first, int** last )
        {
            return self;
        }

        internal static unsafe std._Undefined_move_tag reb( int** iterator )
        {
            std._Undefined_move_tag tag = default( std._Undefined_move_tag );
            return tag;
        }

        /// <summary>
        /// Constructs the element at _Ptr from _Val through rep.
        /// </summary>
        internal static unsafe void red( std.zn* self, Sme.zh* _Ptr, Sme.zh* _Val )
        {
            rep( _Ptr, _Val );
        }

        /// <summary>
        /// Element teardown is handed to req.
        /// </summary>
        internal static unsafe void ree( std.zn* self, Sme.zh* _Ptr )
        {
            req( _Ptr );
        }

        /// <summary>
        /// Tag overload of rdl that reads the stored pointer the same way and ignores the tag.
        /// </summary>
        internal static unsafe Sme.zh* rdl( Sme.zh** _It, std._Unchanged_checked_iterator_base_type_tag __unnamed001 )
        {
            return ( Sme.zh* )*( ( long* )_It );
        }

        /// <summary>
        /// Copy with move and range tags, which are dropped before calling rev.
        /// </summary>
        internal static unsafe Sme.zh* rel
        (
            Sme.zh* _First,
            Sme.zh* _Last,
            Sme.zh* _Dest,
            std.zn* _Al,
            std._Undefined_move_tag __unnamed004,
            std._Range_checked_iterator_tag __unnamed005
        )
        {
            return rev( _First, _Last, _Dest, _Al );
        }

        /// <summary>
        /// Int counterpart of rel: the tags are dropped and rex does the copy.
        /// </summary>
        internal static unsafe int* ren
        (
            int* _First,
            int* _Last,
            int* _Dest,
            std.kn* _Al,
            std._Undefined_move_tag __unnamed004,
            std._Range_checked_iterator_tag __unnamed005
        )
        {
            return rex( _First, _Last, _Dest, _Al );
        }

        /// <summary>
        /// Tag overload that reads the stored int pointer just like rdy.
        /// </summary>
        internal static unsafe int* rdy( int** _It, std._Unchanged_checked_iterator_base_type_tag __unnamed001 )
        {
            return ( int* )*( ( long* )_It );
        }

        /// <summary>
        /// Constructs *_Ptr from *_Val through qvq. A null _Ptr returns at once with done set, so
        /// nothing is built or freed.
        /// </summary>
        internal static unsafe void rep( Sme.zh* _Ptr, Sme.zh* _Val )
        {
            Sme.zh* node;
            void* memory;
            memory = _Ptr;
            node = _Ptr;
            bool done = false;
            try
            {
                if( _Ptr == null )
                {
                    done = true;
                    return;
                }
                qvq( _Ptr, _Val );
                done = true;
            }
            finally
            {
                // done stays false only when qvq throws. The placement-style two-argument delete
                // then runs before the exception continues outward.
                if( !done )
                {
                    delete( (void* )node, memory );
                }
            }
        }

        internal static unsafe std.random_access_iterator_tag* res
        ( std.random_access_iterator_tag* self, int** iterator )
        {
            return self;
        }

        /// <summary>
        /// Operator-style method: oso runs on self through its std.tj view, and other is not read.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe SnapInfoDirectory* rfn( SnapInfoDirectory* self, SnapInfoDirectory* other )
        {
            oso( ( (std.tj* )self ) );
            return self;
        }

        /// <summary>
        /// Creates the shared instance on the first call and returns the pointer cached in krj
        /// afterwards.
        /// </summary>
        internal static unsafe SnapInfoDirectory* rfu()
        {
            if( krj == null )
            {
                // Requests 4 × 6 = 24 bytes for the instance.
                SnapInfoDirectory* instance = ( SnapInfoDirectory* )
                    @new( unchecked( ( ulong )( 4u ) * 6ul ) );
                bool done = false;
                SnapInfoDirectory* result;
                try
                {
                    // The instance is initialized only when allocation returned non-null;
                    // otherwise null is stored in krj, so a later call tries again.
                    if( instance != null )
                    {
                        result = rfn( instance );
                        done = true;
                    }
                    else
                    {
                        result = null;
                        done = true;
                    }
                }
                finally
                {
                    // If the one-argument rfn throws, the raw block is freed and krj is left
                    // unassigned.
                    if( !done )
                        delete( (void* )instance );
                }
                krj = result;
            }
            return krj;
        }

        /// <summary>
        /// Returns the element pointer for the const iterator, taken from otr.
        /// </summary>
        internal static unsafe std.tl* rfx( std.tf.const_iterator* self )
        {
            return otr( self );
        }

        /// <summary>
        /// Builds the string from pch and nLength through nqk on the ATL.lv view, with pStringMgr
        /// passed through unchanged.
        /// </summary>
        internal static unsafe ATL.li* npm( ATL.li* self, ushort* pch, int nLength, ATL.IAtlStringMgr* pStringMgr )
        {
            nqk( ( (ATL.lv* )self ), pch, nLength, pStringMgr );
            return self;
        }

        /// <summary>
        /// Returns self with no initialization.
        /// </summary>
        internal static unsafe _ISnapShotEvents* rhe( _ISnapShotEvents* self )
        {
            return self;
        }

        /// <summary>
        /// Result of _difftime64: _Time1 minus _Time2 in seconds as a double, so (100, 40) gives
        /// 60.0.
        /// </summary>
        internal static double rhh( long _Time1, long _Time2 )
        {
            return _difftime64( _Time1, _Time2 );
        }

        /// <summary>
        /// Converts a 64-bit time value to local broken-down time with _localtime64, which returns
        /// a pointer into CRT-managed storage.
        /// </summary>
        internal static unsafe tm* rhi( long* _Time )
        {
            return _localtime64( _Time );
        }

        /// <summary>
        /// Turns local broken-down time back into a 64-bit time value with _mktime64, which may
        /// normalize the fields of *_Tm.
        /// </summary>
        internal static unsafe long rhj( tm* _Tm )
        {
            return _mktime64( _Tm );
        }

        /// <summary>
        /// Current time from _time64, which also writes it to *_Time when _Time is non-null.
        /// </summary>
        internal static unsafe long rhk( long* _Time )
        {
            return _time64( _Time );
        }

        /// <summary>
        /// Cleanup through rmb on the std.ls view.
        /// </summary>
        internal static unsafe void rhn( std.abd* self )
        {
            rmb( ( (std.ls* )self ) );
        }

        /// <summary>
        /// Empty: none of the arguments leads to logging or notification here.
        /// </summary>
        internal static unsafe void rhr
        ( 
            CSnapMgrServerBase2* self, 
            int hr, 
            int bNotify, 
            uint dwEvtLogID, 
            ushort wEventCat, 
            ushort wEventType 
        )
        {
        }

        /// <summary>
        /// Empty body; the names and flags passed in are not used.
        /// </summary>
        internal static unsafe void rht
        (
            CSnapMgrServerBase2* self,
            int hr,
            ushort* wszSgName,
            ushort* wszReturn,
            int bNotify, 
            uint dwEvtLogID, 
            ushort wEventCat 
        )
        {
        }

        /// <summary>
        /// Returns 0 for every type and message.
        /// </summary>
        internal static unsafe int rir( CSnapMgrServerBase2* self, uint dwType, _NOTIFY_ESE_MESSAGE msg )
        {
            return 0;
        }

        internal static unsafe void rlk( std.ls* self )
        {
            rmb( self );
        }

        internal static unsafe std.mi* rlp( std.ls.iterator* self )
        {
            // The iterator's element pointer is obtained through rmi.
            return rmi( ( (std.ls.const_iterator* )self ) );
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal static unsafe bool rlq( std.ls.const_iterator* self, std.ls.const_iterator* _Right )
        {
            // Negates rmj, giving true when rmj says false.
            return ( byte )( rmj( ( (std.ls.const_iterator* )self ), ( (std.ls.const_iterator* )_Right ) ) ?
                0 :
                1
            ) != 0;
        }

        internal static unsafe std.ls* rlx( std.ls* self, std.abc* _Parg, std.abg* _Al )
        {
            // After reading the comparator argument, rmp runs on self to finish construction.
            std.abc copy;
            copy = *_Parg;
            rmp( self );
            return self;
        }

        internal static unsafe std.ls.iterator* rlz( std.ls* self, std.ls.iterator* result, int* _Keyval )
        {
            // Looks up _Keyval with rmq, then binds result to the returned node and to this list
            // through rmw.
            rmw( ( (std.ls.const_iterator* )result ), rmq( self, _Keyval ), self );
            return result;
        }

        internal static unsafe int* rmc( std.mi* _Val )
        {
            return ( (int* )_Val );
        }

        internal static unsafe std.abg* rmd( std.abg* self )
        {
            return self;
        }

        /// <summary>
        /// Strict less-than on the ints behind the pointers: (3, 5) gives true, (5, 5) gives false,
        /// so equal keys never order before each other.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal static unsafe bool rme( std.abc* self, int* _Left, int* _Right )
        {
            return ( byte )( ( *( ( int* )_Left ) < *( ( int* )_Right ) ) ?
                1 :
                0
            ) != 0;
        }

        /// <summary>
        /// Sets the iterator to _Pnode within _Plist via rmw.
        /// </summary>
        internal static unsafe std.ls.iterator* rmg( std.ls.iterator* self, std.mb._Node* _Pnode, std.ls* _Plist )
        {
            rmw
            ( 
                ( ( std.ls.const_iterator* )self ), 
                _Pnode, 
                _Plist 
            );
            return self;
        }

        /// <summary>
        /// Steps the iterator via rnd and returns it.
        /// </summary>
        internal static unsafe std.ls.iterator* rmh( std.ls.iterator* self )
        {
            rnd( ( (std.ls.const_iterator* )self ) );
            return self;
        }

        /// <summary>
        /// Fixed constant; self is not read.
        /// </summary>
        internal static unsafe ulong rmn( std.ls* self )
        {
            return 384307168202282325ul;
        }

        /// <summary>
        /// Copies the comparator argument into a local and returns self.
        /// </summary>
        internal static unsafe std.abn* rmu( std.abn* self, std.abc* _Parg, std.abg* _Al )
        {
            std.abc copy;
            copy = *_Parg;
            return self;
        }

        /// <summary>
        /// Assignment-style operator that returns self without reading other.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe std.abg* rmd( std.abg* self, std.abg* other )
        {
            return self;
        }

        internal static unsafe void rmv( std.abo* self, std.mb._Node** _Ptr )
        {
        }

        /// <summary>
        /// Steps the const iterator in place with rnd.
        /// </summary>
        internal static unsafe std.ls.const_iterator* rmx( std.ls.const_iterator* self )
        {
            rnd( self );
            return self;
        }

        /// <summary>
        /// Zeroes the first eight bytes to a null pointer.
        /// </summary>
        internal static unsafe std.abp* rmy( std.abp* self )
        {
            *( (long* )self ) = ( long )0;
            return self;
        }

        internal static unsafe std.abq* rmz( std.abq* self, std.abc* _Parg, std.abg* _Al )
        {
            std.abc copy;
            copy = *_Parg;
            return self;
        }

        /// <summary>
        /// Same constant as rmn, for the allocator type.
        /// </summary>
        internal static unsafe ulong rna( std.abg* self )
        {
            return 384307168202282325ul;
        }

        /// <summary>
        /// Allocates _Count list nodes through rnq.
        /// </summary>
        internal static unsafe std.mb._Node* rnb( std.mh* self, ulong _Count )
        {
            return rnq( _Count, 0L );
        }

        internal static unsafe std.mb* rnh( std.mb* self, std.abc* _Parg, std.abg* _Al )
        {
            std.abc copy;
            copy = *_Parg;
            return self;
        }

        /// <summary>
        /// Null-checked store of a node pointer.
        /// </summary>
        internal static unsafe void rni( std.abo* self, std.mb._Node** _Ptr, std.mb._Node** _Val )
        {
            if( _Ptr != null )
                *( ( long* )_Ptr ) = *( long* )_Val;
        }

        /// <summary>
        /// Steps the iterator with rnl, the counterpart of rnd.
        /// </summary>
        internal static unsafe std.ls.iterator* rnc( std.ls.iterator* self )
        {
            rnl( ( (std.ls.const_iterator* )self ) );
            return self;
        }

        internal static unsafe std.abm* rnj( std.abm* self, std.abc _Parg )
        {
            return self;
        }

        /// <summary>
        /// Steps the const iterator in place through rnl.
        /// </summary>
        internal static unsafe std.ls.const_iterator* rnk( std.ls.const_iterator* self )
        {
            rnl( self );
            return self;
        }

        internal static unsafe void rno( std.mb._Node** _Ptr )
        {
        }

        internal static unsafe std.abo* rnp( std.abo* self, std.abg* allocator )
        {
            return self;
        }

        internal static unsafe std.mh* rnr( std.mh* self, std.abg* allocator )
        {
            return self;
        }

        /// <summary>
        /// Writes *_Val into *_Ptr only for a non-null _Ptr.
        /// </summary>
        internal static unsafe void rns( std.mb._Node** _Ptr, std.mb._Node** _Val )
        {
            if( _Ptr != null )
                *( ( long* )_Ptr ) = *( long* )_Val;
        }

        /// <summary>
        /// Returns the input pointer itself; no conversion or copy is made, so the result lives
        /// exactly as long as lp.
        /// </summary>
        internal static unsafe ushort* W2CT( ushort* lp )
        {
            return lp;
        }

        /// <summary>
        /// Reports success (0) for any progress event without acting on it.
        /// </summary>
        internal static unsafe int rnu
        (
            CSnapShotEvents* self,
            ushort* strSnapName,
            ushort* szMachineName,
            __MIDL___MIDL_itf_SWSvc_0000_0043 eProgress
        )
        {
            return 0;
        }

        /// <summary>
        /// Raises the exception with no argument array: zero arguments and a null array pointer.
        /// </summary>
        internal static unsafe void roc( uint dwExceptionCode, uint dwExceptionFlags )
        {
            RaiseException( dwExceptionCode, dwExceptionFlags, 0u, 0L );
        }

        /// <summary>
        /// Assigns from lp by passing its stored pointer to rqc.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe ATL.aby* rod( ATL.aby* self, ATL.aby* lp )
        {
            rqc( (ATL.ack* )self, *(long* )lp );
            return self;
        }

        /// <summary>
        /// Assigns by handing the pointer held in lp's first eight bytes to ntn.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe ATL.abz* roe( ATL.abz* self, ATL.abz* lp )
        {
            ntn( ( (ATL.hd* )self ), *( ( long* )lp ) );
            return self;
        }

        /// <summary>
        /// A null string yields null. Otherwise SysAllocStringByteLen copies exactly
        /// SysStringByteLen bytes, so embedded zero bytes survive. The caller owns the new copy.
        /// </summary>
        internal static unsafe ushort* rof( ATL.CComBSTR* self )
        {
            return
                ( *( ( long* )self ) == 0L ) ?
                    null :
                    SysAllocStringByteLen(
                        *( ( long* )self ),
                        SysStringByteLen( *( ( ulong* )self ) )
                    );
        }

        /// <summary>
        /// Sets the variant type field to 0 (VT_EMPTY) first, so rpm starts from an empty
        /// destination rather than from uninitialized memory.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe ATL.CComVariant* nhz
        ( ATL.CComVariant* self, ATL.CComVariant* varSrc )
        {
            *( ( short* )self ) = unchecked( ( short )( 0 ) );
            rpm( ( (ATL.CComVariant* )self ), ( (tagVARIANT* )varSrc ) );
            return self;
        }

        /// <summary>
        /// Copies pSrc into self with VariantCopy, which clears the old contents first; the HRESULT
        /// is returned unchanged.
        /// </summary>
        internal static unsafe int rpl( ATL.CComVariant* self, tagVARIANT* pSrc )
        {
            return VariantCopy( ( (tagVARIANT* )self ), pSrc );
        }

        /// <summary>
        /// Moves the handle: it is taken from h, h is zeroed, and then it is stored in self, so
        /// only self holds it afterwards.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe ATL.CHandle* rpn( ATL.CHandle* self, ATL.CHandle* h )
        {
            void* handle;
            handle = ( void* )*( ( long* )h );
            *( ( long* )h ) = 0L;
            *( ( long* )self ) = ( long )handle;
            return self;
        }

        /// <summary>
        /// Stores h as the held handle; any value held before is overwritten.
        /// </summary>
        internal static unsafe void rpo( ATL.CHandle* self, void* h )
        {
            *( ( long* )self ) = (long )h;
        }

        /// <summary>
        /// Detaches and returns the handle, leaving self at zero so it no longer refers to the
        /// handle.
        /// </summary>
        internal static unsafe void* rpp( ATL.CHandle* self )
        {
            void* handle;
            handle = ( void* )*( ( long* )self );
            *( ( long* )self ) = 0L;
            return handle;
        }

        internal static unsafe ATL.CAtlReleaseManagedClassFactories*
        rpr( ATL.CAtlReleaseManagedClassFactories* self )
        {
            return self;
        }

        /// <summary>
        /// Registers rpu with _atexit_m so that it runs at process exit.
        /// </summary>
        internal static unsafe void rpt()
        {
            _atexit_m( (delegate*<void> )( &rpu ) );
        }

        /// <summary>
        /// Moves the registry key handle out of key, zeroing key so that only self refers to it.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe ATL.CRegKey* nif( ATL.CRegKey* self, ATL.CRegKey* key )
        {
            HKEY__* handle;
            handle = ( HKEY__* )*( ( long* )key );
            *( ( long* )key ) = 0L;
            *( ( long* )self ) = ( long )handle;
            return self;
        }

        /// <summary>
        /// Detaches the key, returns it, and clears self.
        /// </summary>
        internal static unsafe HKEY__* rpv( ATL.CRegKey* self )
        {
            HKEY__* handle;
            handle = ( HKEY__* )*( ( long* )self );
            *( ( long* )self ) = 0L;
            return handle;
        }

        /// <summary>
        /// Stores hKey as the held key, replacing any earlier value.
        /// </summary>
        internal static unsafe void rpw( ATL.CRegKey* self, HKEY__* hKey )
        {
            *( ( long* )self ) = (long )hKey;
        }

        /// <summary>
        /// Frees the string stored in the first field; the field itself is not cleared.
        /// </summary>
        internal static unsafe void rpy( ATL.CComTypeInfoHolder.stringdispid* self )
        {
            SysFreeString( *( ( ulong* )self ) );
        }

        /// <summary>
        /// VariantInit runs first so that VariantCopy, which clears its destination, never acts on
        /// garbage. A negative HRESULT goes to _com_issue_error.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe _variant_t* okq( _variant_t* self, _variant_t* varSrc )
        {
            VariantInit( ( (tagVARIANT* )self ) );
            int hr = VariantCopy( ( (tagVARIANT* )self ), ( (tagVARIANT* )varSrc ) );
            if( 0 > hr )
                _com_issue_error( hr );
            return self;
        }

        /// <summary>
        /// Assigns by passing lp's stored pointer to rqj on the ATL.dc view.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe ATL.acb* rqh( ATL.acb* self, ATL.acb* lp )
        {
            rqj( ( (ATL.dc* )self ), *( ( long* )lp ) );
            return self;
        }

        /// <summary>
        /// Each of these wrappers forwards to the release helper for its matching pointer view,
        /// such as rsf for ATL.ahr.
        /// </summary>
        internal static unsafe void rqs( ATL.ahg* self )
        {
            rsf( ( (ATL.ahr* )self ) );
        }

        internal static unsafe void rqu( ATL.ahh* self )
        {
            rsk( ( (ATL.ahs* )self ) );
        }

        internal static unsafe void rqv( ATL.ahi* self )
        {
            rso( ( (ATL.ahu* )self ) );
        }

        internal static unsafe void rqx( ATL.ahj* self )
        {
            rss( ( (ATL.ahw* )self ) );
        }

        internal static unsafe void rqy( ATL.ahk* self )
        {
            rsy( ( (ATL.ahy* )self ) );
        }

        internal static unsafe void rqz( ATL.ahl* self )
        {
            rte( ( (ATL.aia* )self ) );
        }

        internal static unsafe void rra( ATL.ahm* self )
        {
            rti( ( (ATL.aic* )self ) );
        }

        internal static unsafe void rrb( ATL.ahn* self )
        {
            rtn( ( (ATL.aie* )self ) );
        }

        /// <summary>
        /// Returns the stored interface pointer without changing ownership.
        /// </summary>
        internal static unsafe IVssBackupComponents* rrz( ATL.ahp* self )
        {
            return ( IVssBackupComponents* )*( ( long* )self );
        }

        /// <summary>
        /// Address of the stored pointer slot, suitable for an out-parameter that fills it.
        /// </summary>
        internal static unsafe IVssBackupComponents** rsa( ATL.ahp* self )
        {
            return ( (IVssBackupComponents** )self );
        }

        /// <summary>
        /// Returns the stored pointer, retyped to ATL.ahq.
        /// </summary>
        internal static unsafe ATL.ahq* rsb( ATL.ahp* self )
        {
            return ( ATL.ahq* )*( ( long* )self );
        }

        /// <summary>
        /// Null-initializes the holder by zeroing its pointer slot.
        /// </summary>
        internal static unsafe ATL.ahg* rsd( ATL.ahg* self )
        {
            *( ( long* )self ) = 0L;
            return self;
        }

        /// <summary>
        /// The stored pointer is returned without changing ownership.
        /// </summary>
        internal static unsafe IVssAsync* rsg( ATL.ahr* self )
        {
            return ( IVssAsync* )*( ( long* )self );
        }

        /// <summary>
        /// Slot address for out-parameter filling.
        /// </summary>
        internal static unsafe IVssAsync** rsh( ATL.ahr* self )
        {
            return ( (IVssAsync** )self );
        }

        internal static unsafe ATL.ahh* rsj( ATL.ahh* self )
        {
            *( ( long* )self ) = 0L;
            return self;
        }

        internal static unsafe IVssWriterComponentsExt** rsl( ATL.ahs* self )
        {
            return ( (IVssWriterComponentsExt** )self );
        }

        internal static unsafe ATL.aht* rsm( ATL.ahs* self )
        {
            return ( ATL.aht* )*( ( long* )self );
        }

        internal static unsafe ATL.ahi* rsn( ATL.ahi* self )
        {
            *( ( long* )self ) = 0L;
            return self;
        }

        internal static unsafe IVssComponent** rsp( ATL.ahu* self )
        {
            return ( (IVssComponent** )self );
        }

        internal static unsafe ATL.ahv* rsq( ATL.ahu* self )
        {
            return ( ATL.ahv* )*( ( long* )self );
        }

        /// <summary>
        /// The nNull argument is ignored; the slot is simply zeroed.
        /// </summary>
        internal static unsafe ATL.ahj* rsr( ATL.ahj* self, int nNull )
        {
            *( ( long* )self ) = 0L;
            return self;
        }

        internal static unsafe IVssBackupComponentsEx* rst( ATL.ahw* self )
        {
            return ( IVssBackupComponentsEx* )*( ( long* )self );
        }

        internal static unsafe IVssBackupComponentsEx** rsu( ATL.ahw* self )
        {
            return ( (IVssBackupComponentsEx** )self );
        }

        internal static unsafe ATL.ahx* rsv( ATL.ahw* self )
        {
            return ( ATL.ahx* )*( ( long* )self );
        }

        internal static unsafe ATL.ahk* rsw( ATL.ahk* self )
        {
            *( ( long* )self ) = 0L;
            return self;
        }

        /// <summary>
        /// Overload taking nNull; it zeroes the slot just as the one-argument version does.
        /// </summary>
        internal static unsafe ATL.ahk* rsw( ATL.ahk* self, int nNull )
        {
            *( ( long* )self ) = 0L;
            return self;
        }

        internal static unsafe IVssExamineWriterMetadata* rsz( ATL.ahy* self )
        {
            return ( IVssExamineWriterMetadata* )*( ( long* )self );
        }

        internal static unsafe IVssExamineWriterMetadata** rta( ATL.ahy* self )
        {
            return ( (IVssExamineWriterMetadata** )self );
        }

        internal static unsafe ATL.ahz* rtb( ATL.ahy* self )
        {
            return ( ATL.ahz* )*( ( long* )self );
        }

        internal static unsafe ATL.ahl* rtd( ATL.ahl* self )
        {
            *( ( long* )self ) = 0L;
            return self;
        }

        /// <summary>
        /// Hands out the slot address so that a call can write a new pointer into it.
        /// </summary>
        internal static unsafe IVssExamineWriterMetadataEx** rtf( ATL.aia* self )
        {
            return ( ( IVssExamineWriterMetadataEx** )self );
        }

        internal static unsafe ATL.aib* rtg( ATL.aia* self )
        {
            return ( ATL.aib* )*( ( long* )self );
        }

        internal static unsafe ATL.ahm* rth( ATL.ahm* self )
        {
            *( ( long* )self ) = 0L;
            return self;
        }

        internal static unsafe IVssWMFiledesc* rtj( ATL.aic* self )
        {
            return ( IVssWMFiledesc* )*( ( long* )self );
        }

        internal static unsafe IVssWMFiledesc** rtk( ATL.aic* self )
        {
            return ( (IVssWMFiledesc** )self );
        }

        internal static unsafe ATL.aid* rtl( ATL.aic* self )
        {
            return ( ATL.aid* )*( ( long* )self );
        }

        internal static unsafe ATL.ahn* rtm( ATL.ahn* self )
        {
            *( ( long* )self ) = 0L;
            return self;
        }

        internal static unsafe IVssWMComponent* rto( ATL.aie* self )
        {
            return ( IVssWMComponent* )*( ( long* )self );
        }

        internal static unsafe IVssWMComponent** rtp( ATL.aie* self )
        {
            return ( (IVssWMComponent** )self );
        }

        internal static unsafe ATL.aif* rtq( ATL.aie* self )
        {
            return ( ATL.aif* )*( ( long* )self );
        }

        internal static unsafe ATL.ahr* rts( ATL.ahr* self )
        {
            *( ( long* )self ) = 0L;
            return self;
        }

        internal static unsafe ATL.ahs* rtu( ATL.ahs* self )
        {
            *( ( long* )self ) = 0L;
            return self;
        }

        internal static unsafe ATL.ahu* rtv( ATL.ahu* self )
        {
            *( ( long* )self ) = 0L;
            return self;
        }

        /// <summary>
        /// Zeroes the slot and ignores nNull.
        /// </summary>
        internal static unsafe ATL.ahw* rtw( ATL.ahw* self, int nNull )
        {
            *( ( long* )self ) = 0L;
            return self;
        }

        internal static unsafe ATL.ahy* rtx( ATL.ahy* self )
        {
            *( ( long* )self ) = 0L;
            return self;
        }

        internal static unsafe ATL.ahy* rtx( ATL.ahy* self, int nNull )
        {
            *( ( long* )self ) = 0L;
            return self;
        }

        internal static unsafe ATL.aia* rtz( ATL.aia* self )
        {
            *( ( long* )self ) = 0L;
            return self;
        }

        internal static unsafe ATL.aic* rua( ATL.aic* self )
        {
            *( ( long* )self ) = 0L;
            return self;
        }

        internal static unsafe ATL.aie* rub( ATL.aie* self )
        {
            *( ( long* )self ) = 0L;
            return self;
        }

        /// <summary>
        /// Assigns a zero-terminated string via ruh; a negative HRESULT is passed to nij.
        /// </summary>
        internal static unsafe ATL.CComBSTR* rug( ATL.CComBSTR* self, ushort* pszSrc )
        {
            int hr = ruh( self, pszSrc );
            if( hr < 0 )
                nij( hr );
            return self;
        }

        /// <summary>
        /// Measures the string with lstrlenW and forwards it to the counted ruh overload.
        /// </summary>
        internal static unsafe int ruh( ATL.CComBSTR* self, ushort* lpsz )
        {
            return ruh( self, lpsz, lstrlenW( lpsz ) );
        }

        /// <summary>
        /// Length in characters from SysStringLen, which is 0 for a null string.
        /// </summary>
        internal static unsafe uint rui( ATL.CComBSTR* self )
        {
            return SysStringLen( *( ( ulong* )self ) );
        }

        internal static unsafe int ocslen( ushort* x )
        {
            return lstrlenW( x );
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal static unsafe bool ruj( ATL.CComBSTR* self, int nNull )
        {
            // True when the stored pointer is non-zero, false when it is zero.
            return (( byte )( ( *( ( long* )self ) == 0L ) ? 1 : 0 ) == 0 ) ?
                ( byte )1 != 0 :
                0 != 0;
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal static unsafe bool ruk( ATL.CComBSTR* self, int nNull )
        {
            // True when the stored pointer is zero.
            return ( byte )( ( *( ( long* )self ) == 0L ) ? 1 : 0 ) != 0;
        }

        internal static unsafe int rul( _GUID* guidOne, _GUID* guidOther )
        {
            // Inverted result: 1 when the GUIDs differ and 0 when they are equal.
            return IsEqualGUID( guidOne, guidOther ) == 0 ? 1 : 0;
        }

        internal static unsafe void ruo( ATL.aho* self )
        {
            // Releases through rvs on the ATL.ahp view.
            rvs( ( (ATL.ahp* )self ) );
        }

        internal static unsafe void rvp( ATL.aip* self )
        {
            rvx( ( (ATL.air* )self ) );
        }

        internal static unsafe ATL.aho* rvr( ATL.aho* self )
        {
            *( ( long* )self ) = 0L;
            return self;
        }

        internal static unsafe ATL.aho* rvr( ATL.aho* self, int nNull )
        {
            *( ( long* )self ) = 0L;
            return self;
        }

        /// <summary>
        /// Returns the stored pointer, retyped to ATL.aiq.
        /// </summary>
        internal static unsafe ATL.aiq* rvt( ATL.ahr* self )
        {
            return ( ATL.aiq* )*( ( long* )self );
        }

        internal static unsafe ATL.aip* rvv( ATL.aip* self, int nNull )
        {
            *( ( long* )self ) = 0L;
            return self;
        }

        internal static unsafe IVssEnumObject* rvy( ATL.air* self )
        {
            return ( IVssEnumObject* )*( ( long* )self );
        }

        internal static unsafe IVssEnumObject** rvz( ATL.air* self )
        {
            return ( (IVssEnumObject** )self );
        }

        internal static unsafe ATL.ais* rwa( ATL.air* self )
        {
            return ( ATL.ais* )*( ( long* )self );
        }

        internal static unsafe ATL.ahp* rwc( ATL.ahp* self )
        {
            *( ( long* )self ) = 0L;
            return self;
        }

        internal static unsafe ATL.ahp* rwc( ATL.ahp* self, int nNull )
        {
            *( ( long* )self ) = 0L;
            return self;
        }

        internal static unsafe ATL.air* rwe( ATL.air* self, int nNull )
        {
            *( ( long* )self ) = 0L;
            return self;
        }

        /// <summary>
        /// Copies one int from _t into the first four bytes of self.
        /// </summary>
        internal static unsafe ATL.aii.aio* rwi( ATL.aii.aio* self, int* _t )
        {
            *( ( int* )self ) = *( ( int* )_t );
            return self;
        }

        /// <summary>
        /// Placement-style allocation: the size is ignored and p is returned as the storage
        /// address.
        /// </summary>
        internal static unsafe void* rwj( ulong __unnamed000, _GUID* p )
        {
            return ( p );
        }

        /// <summary>
        /// Empty counterpart to rwj; no memory is freed.
        /// </summary>
        internal static unsafe void rwk( void* memory, _GUID* guid )
        {
        }

        internal static unsafe void* rwl( ulong __unnamed000, int* p )
        {
            return ( p );
        }

        internal static unsafe void rwm( void* memory, int* value )
        {
        }

        /// <summary>
        /// Assigns from another string by passing its stored value to rwo.
        /// </summary>
        internal static unsafe int ruh( ATL.CComBSTR* self, ATL.CComBSTR* bstrSrc )
        {
            return rwo( self, *(ulong* )bstrSrc );
        }

        internal static unsafe void rwp( ATL.CComBSTR* self )
        {
            // The field is cleared after freeing, so a second call frees null instead of the old
            // string.
            SysFreeString( *( ( ulong* )self ) );
            *( ( long* )self ) = 0L;
        }
    }
}
