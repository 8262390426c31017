#!/usr/bin/env python3
"""Keeps build/exclude.txt: the first-commit files left out of the build.

The list has two sections: files left out for good (the other copy of a class that stands twice), then
the files that do not compile yet.
  python3 build/exclusions.py          build; add each first-commit file that has an error; repeat until clean
  python3 build/exclusions.py --fresh  empty the second section first (after gaps are filled)
Files that are not in the first commit (new code) are never listed: their errors are printed and the run stops.
"""
import os, re, subprocess, sys

root = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
listfile = os.path.join(root, "build", "exclude.txt")
KEPT, PENDING = "# left out for good: the other copy of a class that stands twice", "# not compiling yet"
first = set(subprocess.run(["git", "ls-tree", "-r", "--name-only", "48a0429"], cwd=root,
                           capture_output=True, text=True, check=True).stdout.split())
err = re.compile(r"^\s*(/[^(]+?)\(\d+,\d+\): error (\w+): (.*?) \[")

def load():
    kept, pending, cur = [], [], None
    for l in (open(listfile) if os.path.exists(listfile) else []):
        l = l.strip()
        if l == KEPT:
            cur = kept
        elif l == PENDING:
            cur = pending
        elif l:
            (pending if cur is None else cur).append(l)
    return kept, pending

def save(kept, pending):
    with open(listfile, "w") as f:
        f.write(KEPT + "\n" + "".join(l + "\n" for l in sorted(set(kept))))
        f.write(PENDING + "\n" + "".join(l + "\n" for l in sorted(set(pending) - set(kept))))

kept, pending = load()
if "--fresh" in sys.argv:
    pending = []
save(kept, pending)
extra = [a for a in sys.argv[1:] if a.startswith("-p:")]
while True:
    out = subprocess.run(["dotnet", "build", "build/Rensaren.sln", "-nologo", "-v:q", "-clp:NoSummary"] + extra,
                         cwd=root, capture_output=True, text=True).stdout
    bad, new_errors, other = set(), [], []
    for line in out.splitlines():
        m = err.match(line)
        if not m:
            if " error " in line:
                other.append(line)
            continue
        rel = os.path.relpath(m.group(1), root)
        if rel in first:
            bad.add(rel)
        else:
            new_errors.append(line)
    if new_errors or (other and not bad):
        print("\n".join(sorted(set(new_errors + other))[:200]))
        print("errors outside the first commit's files: fix them first")
        sys.exit(1)
    if not bad:
        break
    pending += sorted(bad)
    save(kept, pending)
    print(f"excluded {len(bad)} more, {len(set(pending))} not compiling yet", flush=True)
n = len([f for f in first - set(kept) - set(pending) if os.path.exists(os.path.join(root, f))])
print(f"clean: {n} of {len(first)} first-commit files compile, {len(set(kept))} left out for good")
